/*
 * Hosts two tabs, inbox and outbox, and navigates to the matching view model whenever one is
 * selected. The selected tab's position is saved in the instance-state bundle. On re-creation the
 * tab is selected again while a flag stops that selection from navigating a second time. Tabs are
 * told apart by comparing their text with the localized labels, and any other tab goes to the base
 * class.
 */
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Quatetro.ViewModels;
using Quatetro.ViewModels.Messages;

namespace Quatetro.Droid.Views.Messages
{
    [Activity(NoHistory = false
        , LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    internal class MessageView : PawMenuBaseView<MessageViewModel>
    {
        #region Members
        /// <summary>
        /// Bundle key for the selected tab position; for example, outbox is saved as 1 and restored
        /// with GetTabAt(1).
        /// </summary>
        private const string SavedTabKey = "__savedTab";

        /// <summary>
        /// True only while a saved tab is being reselected in OnCreate, so OnTabSelected returns
        /// before it navigates.
        /// </summary>
        bool m_IgnoreOnSelect;
        TabLayout m_TabLayout;
        #endregion

        #region Construction
        public MessageView() : 
            base(Resource.Layout.message_view)
        { }
        #endregion

        #region Controller Events
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SupportActionBar.SetDisplayHomeAsUpEnabled(false);

            m_TabLayout = FindViewById<TabLayout>(Resource.Id.message_tabLayout);
            m_TabLayout.AddTab(m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_inbox")));
            m_TabLayout.AddTab(m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_outbox")));

            m_TabLayout.SetOnTabSelectedListener(this);

            // A fresh start opens the inbox, which matches the first tab that TabLayout selects by
            // default.
            if (savedInstanceState == null)
                ViewModel.NavigationService.Navigate<MessageInboxViewModel>();
            else
            {
                m_IgnoreOnSelect = true;
                int tabIndex = savedInstanceState.GetInt(SavedTabKey);
                m_TabLayout.GetTabAt(tabIndex).Select();
                m_IgnoreOnSelect = false;
            }
        }

        public override void OnTabReselected(TabLayout.Tab tab)
        {
            // Reselecting inbox or outbox does nothing, while any other tab is passed to the base
            // selection handler.
            if (tab.Text != ViewModel.TextSource.GetText("tab_inbox") &&
                tab.Text != ViewModel.TextSource.GetText("tab_outbox"))
                base.OnTabSelected(tab);
        }

        public override void OnTabSelected(TabLayout.Tab tab)
        {
            if (tab.Text == ViewModel.TextSource.GetText("tab_inbox") ||
                tab.Text == ViewModel.TextSource.GetText("tab_outbox"))
            {
                if (m_IgnoreOnSelect)
                    return;

                // Inbox navigates to MessageInboxViewModel and any other matching label to
                // MessageOutboxViewModel.
                if (tab.Text == ViewModel.TextSource.GetText("tab_inbox"))
                    ViewModel.NavigationService.Navigate<MessageInboxViewModel>();
                else
                    ViewModel.NavigationService.Navigate<MessageOutboxViewModel>();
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
        /// Left empty, so the Init(null) call in OnResume does nothing in this class.
        /// </summary>
        protected override void Init(Bundle savedInstanceState)
        {
        }

        protected override void OnResume()
        {
            base.OnResume();

            Init(null);
        }
        #endregion
    }
}
