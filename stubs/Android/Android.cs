// Stand-in for the Android APIs that the app calls (Mono.Android and AndroidX.Activity), which need the Android
// workload and a device: here they run on this machine for the device stand-in in stubs/Device.
using System.Globalization;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;

namespace Java.Lang
{
    public class Object
    {
        object? value;
        public static implicit operator Object(string value) => new() { value = value };
        public static implicit operator Object(bool value) => new() { value = value };
        public static explicit operator bool(Object value) => (bool)value.value!;
        public override string? ToString() => value?.ToString();
    }
}

namespace Java.IO
{
    public class File(string path) : Java.Lang.Object
    {
        public string Path { get; } = path;
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800, Density = 0x1000 }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public Res.Resources? Resources { get; } = new();
        /// <summary>
        /// Gives a files folder under the program's base directory, made anew on each read, where
        /// Android gives the app's private files directory.
        /// </summary>
        public Java.IO.File? FilesDir => new(Path.Combine(AppContext.BaseDirectory, "files"));
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>Reads the app's strings.xml for the device's language, values-LANG before values, as Android does.</summary>
        public string GetString(int id)
        {
            string name = typeof(_Microsoft.Android.Resource.Designer.ResourceConstant.String).GetFields().First(f => (int)f.GetValue(null)! == id).Name;
            string folder = Path.Combine(AppContext.BaseDirectory, "Platforms", "Android", "Resources");
            return new[] { "values-" + CultureInfo.CurrentCulture.TwoLetterISOLanguageName, "values" }
                .Select(values => Path.Combine(folder, values, "strings.xml")).Where(File.Exists)
                .SelectMany(file => XElement.Load(file).Elements("string")).First(e => (string?)e.Attribute("name") == name).Value;
        }
    }
}

namespace Android.App
{
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    public class Application : Context
    {
        public Application(IntPtr handle, JniHandleOwnership ownership) { }
        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        /// <summary>
        /// Both bodies are empty here, unlike Android, where the default back press finishes the
        /// activity and FinishAndRemoveTask finishes it and removes its task.
        /// </summary>
        public virtual void OnBackPressed() { }
        public void FinishAndRemoveTask() { }
    }
}

namespace Android.OS
{
    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;
        public static void KillProcess(int pid) => System.Diagnostics.Process.GetProcessById(pid).Kill();
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    /// <summary>Shows its text on the device's console.</summary>
    public class Toast
    {
        string text = "";
        public static Toast? MakeText(Context? context, string? text, ToastLength duration) => new() { text = text ?? "" };
        public void Show() => Console.WriteLine("Toast: " + text);
    }
}

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity
    {
        /// <summary>The device's permission dialog: asks its user for a permission and passes on the answer.</summary>
        public static Action<string, Action<bool>> AskPermission = (permission, answer) => answer(false);

        /// <summary>
        /// Ignores the contract and answers through AskPermission, at once if that answers at once,
        /// whereas Android shows its permission dialog and hands the result to the callback
        /// afterwards.
        /// </summary>
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback)
            => new(input => AskPermission(input.ToString()!, granted => callback.OnActivityResult(granted)));
    }
}

namespace AndroidX.Activity.Result
{
    public interface IActivityResultCallback
    {
        void OnActivityResult(Java.Lang.Object? result);
    }

    public class ActivityResultLauncher(Action<Java.Lang.Object> launch)
    {
        public void Launch(Java.Lang.Object input) => launch(input);
    }
}

namespace AndroidX.Activity.Result.Contract
{
    public abstract class ActivityResultContract : Java.Lang.Object { }

    public static class ActivityResultContracts
    {
        public class RequestPermission : ActivityResultContract { }
    }
}
