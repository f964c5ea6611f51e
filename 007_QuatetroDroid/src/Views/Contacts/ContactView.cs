using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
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
    internal class ContactView : PawMenuBaseView<ContactViewModel>
    {
        #region Members
        private const string SavedTabKey = "__savedContactTab";

        bool m_IgnoreOnSelect;
        TabLayout m_TabLayout;
        TabLayout.Tab m_ListTab;
        TabLayout.Tab m_EventTab;
        #endregion

        #region Construction
        public ContactView() :
            base(Resource.Layout.contact_view)
        { }
        #endregion

        #region Controller Events
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            m_TabLayout = FindViewById<TabLayout>(Resource.Id.contact_tabLayout);
            m_ListTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_contacts"));
            m_EventTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_events"));
            m_TabLayout.AddTab(m_ListTab);
            m_TabLayout.AddTab(m_EventTab);
            m_TabLayout.SetOnTabSelectedListener(this);

            if (savedInstanceState == null)
                ViewModel.NavigationService.Navigate<ContactListViewModel>();
            else
            {
                // The fragment on screen was restored with the activity; selecting its tab must
                // not navigate again.
                m_IgnoreOnSelect = true;
                m_TabLayout.GetTabAt(savedInstanceState.GetInt(SavedTabKey)).Select();
                m_IgnoreOnSelect = false;
            }
        }

        public override void OnTabReselected(TabLayout.Tab tab)
        {
            if (tab == m_ListTab || tab == m_EventTab)
                return;

            base.OnTabReselected(tab);
        }

        public override void OnTabSelected(TabLayout.Tab tab)
        {
            if (tab == m_ListTab || tab == m_EventTab)
            {
                if (m_IgnoreOnSelect)
                    return;

                if (tab == m_ListTab)
                    ViewModel.NavigationService.Navigate<ContactListViewModel>();
                else
                    ViewModel.NavigationService.Navigate<ContactEventViewModel>();
                return;
            }

            base.OnTabSelected(tab);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (m_TabLayout != null && outState != null)
                outState.PutInt(SavedTabKey, m_TabLayout.SelectedTabPosition);

            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// As on the other paw menu tabs, no Up arrow is shown and the Contacts tab is selected
        /// without navigating again.
        /// </summary>
        protected override void Init(Bundle savedInstanceState)
        {
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);

            m_Processing_OnTabChange = false;
            m_currentTab = m_lookup
                .Where(o => o.Value.ViewModelType == typeof(ContactViewModel))
                .First()
                .Value;

            m_currentTab.Tab.Select();
            m_Processing_OnTabChange = true;
        }

        protected override void OnResume()
        {
            base.OnResume();

            Init(null);
        }
        #endregion
    }
}
