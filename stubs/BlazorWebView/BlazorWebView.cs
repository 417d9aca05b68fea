// Stand-in for MAUI's BlazorWebView (Microsoft.AspNetCore.Components.WebView.Maui), which needs the Android workload.
// It does what MAUI's handler does with the real WebViewManager; the web view's page is shown in a browser: the files
// are served on 127.0.0.1 and a WebSocket stands in for the web view's message channel (webview.js beside this file).
using System.Net;
using System.Net.WebSockets;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView
{
    public class BlazorWebViewInitializingEventArgs : EventArgs { }

    public class BlazorWebViewInitializedEventArgs : EventArgs
    {
        public required Android.Webkit.WebView WebView { get; init; }
    }
}

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    public class RootComponent
    {
        public string? Selector { get; set; }
        public Type? ComponentType { get; set; }
    }

    public class BlazorWebView : View
    {
        public string? HostPage { get; set; }
        public IList<RootComponent> RootComponents { get; } = new List<RootComponent>();
        public event EventHandler<BlazorWebViewInitializingEventArgs>? BlazorWebViewInitializing;
        public event EventHandler<BlazorWebViewInitializedEventArgs>? BlazorWebViewInitialized;

        /// <summary>What MAUI's handler does when the view is shown in the activity, in its order.</summary>
        public void Connect(Android.Content.Context context, IServiceProvider services, int port)
        {
            BlazorWebViewInitializing?.Invoke(this, new());
            var webView = new Android.Webkit.WebView(context);
            string contentRoot = Path.GetDirectoryName(HostPage)!;
            var manager = new WebViewHost(services, new Uri($"http://127.0.0.1:{port}/"),
                new PhysicalFileProvider(Path.Combine(AppContext.BaseDirectory, contentRoot)), Path.GetRelativePath(contentRoot, HostPage!), webView);
            BlazorWebViewInitialized?.Invoke(this, new() { WebView = webView });
            _ = manager.Dispatcher.InvokeAsync(async () =>
            {
                foreach (var component in RootComponents)
                    await manager.AddRootComponentAsync(component.ComponentType!, component.Selector!, ParameterView.Empty);
            });
            manager.Navigate("/");
        }
    }

    /// <summary>The web view's side: serves the page's files and carries the messages between page and manager.</summary>
    sealed class WebViewHost : WebViewManager
    {
        readonly Uri baseUri;
        readonly Android.Webkit.WebView webView;
        readonly HttpListener listener = new();
        WebSocket? socket;

        public WebViewHost(IServiceProvider services, Uri baseUri, IFileProvider files, string hostPage, Android.Webkit.WebView webView)
            : base(services, Dispatcher.CreateDefault(), baseUri, files, new(), hostPage)
        {
            this.baseUri = baseUri;
            this.webView = webView;
            listener.Prefixes.Add(baseUri.ToString());
            listener.Start();
            _ = Serve();
        }

        protected override void NavigateCore(Uri absoluteUri) => Console.WriteLine($"Web view: open {absoluteUri} in Chromium");

        protected override void SendMessage(string message)
        {
            lock (listener)
                socket?.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, default).Wait();
        }

        async Task Serve()
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                if (context.Request.IsWebSocketRequest)
                    _ = Receive((await context.AcceptWebSocketAsync(null)).WebSocket);
                else
                    Respond(context.Request.Url!, context.Response);
            }
        }

        void Respond(Uri url, HttpListenerResponse response)
        {
            // As a web view does, a path with no file extension is a page of the app: the host page.
            if (TryGetResponseContent(url.ToString(), !Path.HasExtension(url.AbsolutePath), out int status, out _, out var content, out var headers))
            {
                response.StatusCode = status;
                response.ContentType = headers["Content-Type"];
                if (response.ContentType.StartsWith("text/html"))
                {
                    // The web view runs its own script in the page: the message channel, then Blazor.start().
                    string page = new StreamReader(content).ReadToEnd().Replace("</body>", "<script src=\"_framework/webview.js\"></script></body>");
                    content = new MemoryStream(Encoding.UTF8.GetBytes(page));
                }
                using (content)
                    content.CopyTo(response.OutputStream);
            }
            else
                response.StatusCode = 404;
            response.Close();
        }

        /// <summary>A page reload opens a new channel, and the manager attaches the new page.</summary>
        async Task Receive(WebSocket channel)
        {
            socket = channel;
            var buffer = new byte[1 << 16];
            var message = new MemoryStream();
            while (channel.State == WebSocketState.Open)
            {
                var received = await channel.ReceiveAsync(buffer, default);
                if (received.MessageType == WebSocketMessageType.Close)
                    break;
                message.Write(buffer, 0, received.Count);
                if (!received.EndOfMessage)
                    continue;
                string text = Encoding.UTF8.GetString(message.ToArray());
                message.SetLength(0);
                if (text.StartsWith("__geo:"))
                    webView.RequestGeolocation(text[6..], allow => SendMessage("__geo:" + (allow ? 1 : 0)));
                else if (text.StartsWith("__sms:"))
                    Console.WriteLine(text[6..]);
                else
                    MessageReceived(baseUri, text);
            }
        }
    }

    public static class BlazorWebViewServiceCollectionExtensions
    {
        public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services) => services.AddBlazorWebView();
    }
}
