using Android.App;
using Android.OS;
using Quatetro.ViewModels.Contacts;

namespace Quatetro.Droid.Views.Contacts
{
    /// <summary>
    /// Contacts tab of the paw menu. It hosts the contact list (ContactListFragment) and the
    /// contact requests and birthdays (ContactEventFragment) in fl_container_main, switched by two
    /// tabs.
    /// </summary>
    [Activity(NoHistory = false
        , LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    internal class ContactView : TwoTabHostView<ContactViewModel>
    {
        public ContactView() :
            base(Resource.Layout.contact_view, Resource.Id.contact_tabLayout, "tab_contacts", "tab_events")
        { }

        protected override void ShowFirst()
        {
            ViewModel.NavigationService.Navigate<ContactListViewModel>();
        }

        protected override void ShowSecond()
        {
            ViewModel.NavigationService.Navigate<ContactEventViewModel>();
        }

        /// <summary>
        /// As on the other paw menu tabs, no Up arrow is shown and the Contacts tab is selected
        /// without navigating again.
        /// </summary>
        protected override void Init(Bundle savedInstanceState)
        {
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
            SelectOwnTab();
        }

        protected override void OnResume()
        {
            base.OnResume();

            Init(null);
        }
    }
}
