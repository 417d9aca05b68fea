// Stand-in for the Android device: it does what Android does for this app, with the app's own classes. It creates
// MainApplication, which builds the app; starts MainActivity; shows App.MainPage and connects its BlazorWebView, as
// MAUI's handlers would; and passes its console's events to the app: back, offline, online, allow, deny.
// Settings: DEVICE_PORT (5000), DEVICE_OFFLINE=1 to start without internet, DEVICE_LOCATION=allow|deny to answer
// the location permission without asking; the language is the process culture (LANG=bg_BG.UTF-8).
using System.Reflection;
using Android.Runtime;
using AndroidX.Activity;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Passenger_Maui;

var network = new DeviceNetwork { NetworkAccess = Environment.GetEnvironmentVariable("DEVICE_OFFLINE") == "1" ? NetworkAccess.None : NetworkAccess.Internet };
// On plain net10.0 Essentials has no platform to ask, and its SetCurrent is internal.
foreach (var (essential, device) in new (Type, object)[] { (typeof(Connectivity), network), (typeof(AppInfo), new DeviceAppInfo()) })
    essential.GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [device]);

Action<bool>? permissionAnswer = null;
ComponentActivity.AskPermission = (permission, answer) =>
{
    string? setting = Environment.GetEnvironmentVariable("DEVICE_LOCATION");
    if (setting is not null)
        answer(setting == "allow");
    else
    {
        permissionAnswer = answer;
        Console.WriteLine($"Allow {permission}? (allow/deny)");
    }
};

var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
application.OnCreate();
var activity = new MainActivity();
var app = (Microsoft.Maui.Controls.Application)application.Application;
app.Handler = new DeviceApplicationHandler();
var webView = (BlazorWebView)((ContentPage)app.MainPage!).Content;
webView.Connect(activity, application.Services, int.Parse(Environment.GetEnvironmentVariable("DEVICE_PORT") ?? "5000"));

while (Console.ReadLine() is string line)
{
    switch (line.Trim())
    {
        case "back": activity.OnBackPressed(); break;
        case "offline": network.Change(NetworkAccess.None); break;
        case "online": network.Change(NetworkAccess.Internet); break;
        case "allow" or "deny": permissionAnswer?.Invoke(line.Trim() == "allow"); permissionAnswer = null; break;
    }
}
Thread.Sleep(Timeout.Infinite);

class DeviceNetwork : IConnectivity
{
    public NetworkAccess NetworkAccess { get; set; }
    public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.Ethernet];
    public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged;

    public void Change(NetworkAccess access)
    {
        NetworkAccess = access;
        ConnectivityChanged?.Invoke(this, new(access, ConnectionProfiles));
    }
}

class DeviceAppInfo : IAppInfo
{
    public string PackageName => Name;
    public string Name => typeof(MainApplication).Assembly.GetName().Name!;
    public string VersionString => Version.ToString();
    public Version Version => new(1, 0);
    public string BuildString => "1";
    public void ShowSettingsUI() { }
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

/// <summary>Carries out the app's commands as Android does: Quit ends the app.</summary>
class DeviceApplicationHandler : IElementHandler
{
    public object? PlatformView => null;
    public IElement? VirtualView { get; private set; }
    public IMauiContext? MauiContext { get; private set; }
    public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
    public void SetVirtualView(IElement view) => VirtualView = view;
    public void UpdateValue(string property) { }
    public void DisconnectHandler() { }

    public void Invoke(string command, object? args)
    {
        if (command == "Terminate")
            Environment.Exit(0);
    }
}
