/*
 * Android application entry point that builds the MAUI app through the shared MauiProgram setup.
 */
using Android.App;
using Android.Runtime;

namespace Passenger_Maui;

[Application]
public class MainApplication : MauiApplication
{
	public MainApplication(IntPtr handle, JniHandleOwnership ownership)
		: base(handle, ownership)
	{
	}

	protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
