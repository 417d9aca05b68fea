/*
 * Builds the MAUI app. It registers App as the root, adds the OpenSans regular font under its
 * alias, and adds the Blazor WebView services that MainPage's web view needs.
 */
using Microsoft.Extensions.Logging;

using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.JSInterop;
using Microsoft.Maui.LifecycleEvents;

namespace Passenger_Maui;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
            });
                        
        builder.Services.AddMauiBlazorWebView();
        return builder.Build();
    }
        
}
