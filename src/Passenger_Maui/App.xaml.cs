using Microsoft.Maui.Controls;

namespace Passenger_Maui;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();

        MainPage mainPage = new MainPage();
        // DisplayAlertNoInternet shows its alert through Application.Current.MainPage, which is
        // this page.
        MainPage = mainPage;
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
