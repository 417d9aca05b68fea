/*
 * Hosts the Blazor web view. Once the view is created, it enables scripts, file access, autoplay
 * media and geolocation on the Android WebView, and wraps its chrome client with a
 * permission-managing one. It also watches connectivity and shows an alert when there is no full
 * internet access, both at setup and on every later change.
 */
using AndroidX.Activity;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Platform;

namespace Passenger_Maui;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Set from the hosting activity when the WebView initializes and stays null until then.
    /// </summary>
    private Android.Content.Res.Resources _resources;

    #region Constructors, Destructors

    public MainPage()
    {
        InitializeComponent();

        SetEvent();
    }
    #endregion

    #region Event Methods, Delegates
    /// <summary>
    /// Initial Setting
    /// </summary>
    public void SetEvent()
    {
        blazorWebView.BlazorWebViewInitializing += BlazorWebViewInitializing;
        blazorWebView.BlazorWebViewInitialized += BlazorWebViewInitialized;
        Connectivity.Current.ConnectivityChanged += Connectivity_ConnectivityChanged;
    }

    private void BlazorWebViewInitializing(object? sender, BlazorWebViewInitializingEventArgs e)
    {
    }

    /// <summary>
    /// Configure the WebView settings and permission handling
    /// </summary>
    [System.Runtime.Versioning.ObsoletedOSPlatform("Android.24.0")]
    private void BlazorWebViewInitialized(object? sender, BlazorWebViewInitializedEventArgs e)
    {
        // The wrapping chrome client needs a ComponentActivity, so any other context stops setup
        // with an exception.
        if (e.WebView.Context?.GetActivity() is not ComponentActivity componentActivity)
        {
            throw new InvalidOperationException($"The permission-managing WebChromeClient requires that the current activity be a '{nameof(ComponentActivity)}'.");
        }

        if (componentActivity.Resources is not null)
        {
            _resources = componentActivity.Resources;
        }

        e.WebView.Settings.JavaScriptEnabled = true;
        e.WebView.Settings.AllowFileAccess = true;
        e.WebView.Settings.MediaPlaybackRequiresUserGesture = false;
        e.WebView.Settings.SetGeolocationEnabled(true);
        e.WebView.Settings.SetGeolocationDatabasePath(e.WebView.Context?.FilesDir?.Path);

        // Passes the current chrome client and the activity to the wrapper, which replaces it as
        // the WebView's chrome client.
        e.WebView.SetWebChromeClient(new PermissionManagingBlazorWebChromeClient(e.WebView.WebChromeClient, componentActivity));

        if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
        {
            DisplayAlertNoInternet();
        }
    }

    private void Connectivity_ConnectivityChanged(object? sender, ConnectivityChangedEventArgs e)
    {
        // Any state other than full internet access, including constrained or local-only access,
        // triggers the alert.
        if (e.NetworkAccess != NetworkAccess.Internet)
        {
            DisplayAlertNoInternet();
        }
    }

    private void DisplayAlertNoInternet()
    {
        // Before WebView setup `_resources` is null, so an alert shown then uses the English
        // fallback text.
        string message = _resources != null ? _resources.GetString(Resource.String.internet_access_has_been_lost) : "Internet access has been lost.";
        Application.Current?.MainPage?.DisplayAlert(AppInfo.Current.Name, message, "OK");
    }

    #endregion
}
