using Android.App;
using Android.Content.PM;
using MvvmCross.Platforms.Android.Views;
using Quatetro.ViewModels.ContactWizard;

namespace Quatetro.Droid.Views.ContactWizard
{
    /// <summary>
    /// Shown after the first sign-in when the contacts may not be read; skipping goes on to the
    /// main screen.
    /// </summary>
    [Activity(NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    internal class ContactWizardPermissionView : MvxActivity<ContactWizardPermissionViewModel>
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.contact_wizard_permission_view);
        }
    }
}
