using Android.Webkit;
using AndroidX.Activity;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;

namespace Passenger_Maui;

/// <summary>
/// Takes the place of the web view's chrome client, whose other handlers this page does not use, so that the
/// page's geolocation prompt is answered by Android's location permission, asked through the activity.
/// </summary>
internal class PermissionManagingBlazorWebChromeClient : WebChromeClient, IActivityResultCallback
{
    private readonly ActivityResultLauncher _requestPermissionLauncher;
    private Action<bool>? _pendingPermissionCallback;

    public PermissionManagingBlazorWebChromeClient(WebChromeClient? blazorWebChromeClient, ComponentActivity activity)
    {
        _requestPermissionLauncher = activity.RegisterForActivityResult(new ActivityResultContracts.RequestPermission(), this);
    }

    public override void OnGeolocationPermissionsShowPrompt(string? origin, GeolocationPermissions.ICallback? callback)
    {
        _pendingPermissionCallback = granted => callback?.Invoke(origin, granted, false);
        _requestPermissionLauncher.Launch(Android.Manifest.Permission.AccessFineLocation);
    }

    public void OnActivityResult(Java.Lang.Object? isGranted)
    {
        Action<bool>? callback = _pendingPermissionCallback;
        _pendingPermissionCallback = null;
        callback?.Invoke(isGranted is not null && (bool)isGranted);
    }
}
