/*
 * Root MAUI application: loads its XAML resources, then shows MainPage first; lifecycle overrides
 * only call the base handlers.
 */
using Microsoft.Maui.Controls;

namespace Passenger_Maui;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();

        MainPage = new MainPage();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnSleep()
    {
        base.OnSleep();
    }

    protected override void OnResume()
    {
        base.OnResume();
    }
}
