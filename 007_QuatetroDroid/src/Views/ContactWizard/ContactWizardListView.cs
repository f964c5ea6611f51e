using Android.App;
using Quatetro.ViewModels.ContactWizard;

namespace Quatetro.Droid.Views.ContactWizard
{
    /// <summary>
    /// Second step of the contact wizard: the members found, to send contact requests to.
    /// </summary>
    [Activity(NoHistory = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    internal class ContactWizardListView : PawMenuBaseView<ContactWizardListViewModel>
    {
        public ContactWizardListView() : base(Resource.Layout.contact_wizard_list_view)
        {
        }
    }
}
