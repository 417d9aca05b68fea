using Microsoft.Maui.Controls;

namespace Passenger_Maui;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();

        // SetEvent is called here and again inside the MainPage constructor, so each handler is
        // attached twice.
        MainPage mainPage = new MainPage();
        mainPage.SetEvent();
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
