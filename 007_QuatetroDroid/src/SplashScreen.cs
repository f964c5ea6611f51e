using Android.App;
using Android.Content.PM;
using MvvmCross.Droid.Support.V7.AppCompat;

namespace Quatetro.Droid
{
    /// <summary>
    /// The launcher: MvvmCross runs the setup and the app start (QuatetroStart picks the first
    /// screen) when it is created.
    /// </summary>
    [Activity(MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenAppCompatActivity
    {
    }
}
