using Android.App;
using Quatetro.ViewModels.ContactWizard;

namespace Quatetro.Droid.Views.ContactWizard
{
    /// <summary>
    /// First step of the contact wizard: searches the address book for members.
    /// </summary>
    [Activity(NoHistory = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    internal class ContactWizardSearchView : PawMenuBaseView<ContactWizardSearchViewModel>
    {
        public ContactWizardSearchView() : base(Resource.Layout.contact_wizard_search_view)
        {
        }
    }
}
