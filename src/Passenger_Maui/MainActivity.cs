/*
 * Android launcher activity that, on the root page with no modal open, needs a second back press
 * within two seconds to exit the app; in every other case the default back handling runs.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Passenger_Maui;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, LaunchMode = LaunchMode.SingleTop)]
public class MainActivity : MauiAppCompatActivity
{
    /// <summary>
    /// Unix time in milliseconds of the last press that showed the hint; it starts at 0, so the
    /// first press never exits.
    /// </summary>
    long backPressed;
    public override void OnBackPressed()
    {
        var nav = Microsoft.Maui.Controls.Application.Current?.MainPage?.Navigation;

        // With pages pushed, modals open or no navigation, the base handling takes the press.
        if (nav != null)
        {
            // Only the root page is shown and no modal is open.
            if (nav.NavigationStack.Count <= 1 && nav.ModalStack.Count <= 0)
            {
                // Example: after a hint at t=10000 ms, a press before 12000 ms exits, while a
                // press at 12500 ms shows the hint again and resets the time.
                if (this.backPressed + 2000 /*ms*/ > DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
                {
                    this.FinishAndRemoveTask();
                    Process.KillProcess(Process.MyPid());
                    return;
                }
                else
                {
                    // Shows the literal key name when the activity has no resources.
                    string message = this.Resources != null ? this.Resources.GetString(Resource.String.tap_to_exit) : "tap_to_exit";
                    Toast.MakeText(this, message, ToastLength.Long)?.Show();
                    this.backPressed = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                }
            }
            else
                base.OnBackPressed();
        }
        else
            base.OnBackPressed();
    }
}
