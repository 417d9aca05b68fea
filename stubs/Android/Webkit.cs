// Stand-in for Android.Webkit's WebView, its settings and its chrome client: the page itself is shown in a browser
// by the BlazorWebView stand-in, which hands the page's geolocation requests to this web view.
using Android.Content;

namespace Android.Webkit
{
    public class WebView(Context context) : Java.Lang.Object
    {
        public Context? Context { get; } = context;
        public WebSettings Settings { get; } = new();
        public WebChromeClient? WebChromeClient { get; private set; } = new();
        public void SetWebChromeClient(WebChromeClient? client) => WebChromeClient = client;

        /// <summary>The page asks for the position: refused when geolocation is off, else the chrome client's prompt answers.</summary>
        public void RequestGeolocation(string origin, Action<bool> answer)
        {
            if (Settings.GeolocationEnabled && WebChromeClient is not null)
                WebChromeClient.OnGeolocationPermissionsShowPrompt(origin, new Callback(answer));
            else
                answer(false);
        }

        sealed class Callback(Action<bool> answer) : Java.Lang.Object, GeolocationPermissions.ICallback
        {
            public void Invoke(string? origin, bool allow, bool retain) => answer(allow);
        }
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool MediaPlaybackRequiresUserGesture { get; set; }
        internal bool GeolocationEnabled { get; private set; } = true;
        public void SetGeolocationEnabled(bool flag) => GeolocationEnabled = flag;
        public void SetGeolocationDatabasePath(string? databasePath) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnGeolocationPermissionsShowPrompt(string? origin, GeolocationPermissions.ICallback? callback) { }
    }

    public class GeolocationPermissions
    {
        public interface ICallback
        {
            void Invoke(string? origin, bool allow, bool retain);
        }
    }
}
