/*
 * Hosts two fragments in one activity, switched by two tabs that OnCreate builds from text keys. A
 * fresh start shows the first fragment. After recreation, the saved tab position is selected again
 * while m_IgnoreOnSelect is set, so the restored fragment is not navigated to twice. Events for
 * any other tab go to the base class.
 */
using Android.OS;
using Android.Support.Design.Widget;
using Quatetro.ViewModels.Common;

namespace Quatetro.Droid.Views
{
    /// <summary>
    /// A screen that hosts two fragments switched by two tabs above them, as MessageView does; the
    /// paw menu stays below.
    /// </summary>
    internal abstract class TwoTabHostView<T> : PawMenuBaseView<T> where T : BaseViewModel
    {
        #region Members
        private readonly int m_TabLayoutId;
        private readonly string m_FirstTabKey;
        private readonly string m_SecondTabKey;

        /// <summary>
        /// True only while OnCreate restores the saved tab.
        /// </summary>
        bool m_IgnoreOnSelect;
        TabLayout m_TabLayout;
        TabLayout.Tab m_FirstTab;
        TabLayout.Tab m_SecondTab;
        #endregion

        #region Construction
        protected TwoTabHostView(int layoutId, int tabLayoutId, string firstTabKey, string secondTabKey) :
            base(layoutId)
        {
            m_TabLayoutId = tabLayoutId;
            m_FirstTabKey = firstTabKey;
            m_SecondTabKey = secondTabKey;
        }
        #endregion

        protected abstract void ShowFirst();

        protected abstract void ShowSecond();

        /// <summary>
        /// Includes the concrete type name, e.g. "__savedTabSearchCategoryView", so different hosts
        /// keep separate positions.
        /// </summary>
        private string SavedTabKey => "__savedTab" + GetType().Name;

        #region Controller Events
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            m_TabLayout = FindViewById<TabLayout>(m_TabLayoutId);
            m_FirstTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText(m_FirstTabKey));
            m_SecondTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText(m_SecondTabKey));
            m_TabLayout.AddTab(m_FirstTab);
            m_TabLayout.AddTab(m_SecondTab);
            // The listener is attached after both tabs are added, so the automatic selection of
            // the first added tab fires no event.
            m_TabLayout.SetOnTabSelectedListener(this);

            if (savedInstanceState == null)
                ShowFirst();
            else
            {
                // The fragment on screen was restored with the activity; selecting its tab must
                // not navigate again.
                m_IgnoreOnSelect = true;
                // GetInt returns 0 when the key is absent, which selects the first tab.
                m_TabLayout.GetTabAt(savedInstanceState.GetInt(SavedTabKey)).Select();
                m_IgnoreOnSelect = false;
            }
        }

        public override void OnTabReselected(TabLayout.Tab tab)
        {
            // Reselecting a tab of this view does nothing, since its fragment is already shown.
            if (tab == m_FirstTab || tab == m_SecondTab)
                return;

            base.OnTabReselected(tab);
        }

        public override void OnTabSelected(TabLayout.Tab tab)
        {
            if (tab == m_FirstTab || tab == m_SecondTab)
            {
                if (m_IgnoreOnSelect)
                    return;

                if (tab == m_FirstTab)
                    ShowFirst();
                else
                    ShowSecond();
                return;
            }

            base.OnTabSelected(tab);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // m_TabLayout is still null if OnCreate did not get that far.
            if (m_TabLayout != null && outState != null)
                outState.PutInt(SavedTabKey, m_TabLayout.SelectedTabPosition);

            base.OnSaveInstanceState(outState);
        }
        #endregion
    }
}
