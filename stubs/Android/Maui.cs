// Stand-in for MAUI's Android-only types (MauiApplication, MauiAppCompatActivity, GetActivity) and for the resource
// designer that the Android build makes from Platforms/Android/Resources (the ids of strings.xml).
using Android.App;
using Android.Content;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public abstract class MauiApplication(IntPtr handle, JniHandleOwnership ownership) : Android.App.Application(handle, ownership)
    {
        public IServiceProvider Services { get; private set; } = null!;
        public IApplication Application { get; private set; } = null!;

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
        }
    }

    public class MauiAppCompatActivity : AndroidX.Activity.ComponentActivity { }
}

namespace Microsoft.Maui.Platform
{
    public static class ContextExtensions
    {
        /// <summary>
        /// Only a direct cast here, while MAUI also unwraps a ContextWrapper to find its activity.
        /// </summary>
        public static Activity? GetActivity(this Context context) => context as Activity;
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
        public class String
        {
            public const int internet_access_has_been_lost = 0x7f100001;
            public const int tap_to_exit = 0x7f100002;
        }
    }
}
