using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Platforms.Android.Views;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views
{
    /// <summary>
    /// Asks once per device, before the start wizard, for access to the contacts.
    /// </summary>
    [Activity(NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    internal class PermissionWizardView : MvxActivity<PermissionWizardViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.permission_wizard_view);
        }
    }
}
