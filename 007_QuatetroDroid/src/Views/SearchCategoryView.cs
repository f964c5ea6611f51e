using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Quatetro.ViewModels.Search;

namespace Quatetro.Droid.Views
{
    /// <summary>
    /// All results of a search query. It hosts the animal results (AnimalSearchFragment) and the
    /// member results (MemberSearchFragment) in fl_container_main, switched by two tabs; both get
    /// the query of this screen.
    /// </summary>
    [Activity(NoHistory = false
        , LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    internal class SearchCategoryView : PawMenuBaseView<SearchCategoryViewModel>
    {
        #region Members
        private const string SavedTabKey = "__savedSearchTab";

        bool m_IgnoreOnSelect;
        TabLayout m_TabLayout;
        TabLayout.Tab m_AnimalTab;
        TabLayout.Tab m_MemberTab;
        #endregion

        #region Construction
        public SearchCategoryView() :
            base(Resource.Layout.search_category_view)
        { }
        #endregion

        #region Controller Events
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            m_TabLayout = FindViewById<TabLayout>(Resource.Id.search_tabLayout);
            m_AnimalTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_animals"));
            m_MemberTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_members"));
            m_TabLayout.AddTab(m_AnimalTab);
            m_TabLayout.AddTab(m_MemberTab);
            m_TabLayout.SetOnTabSelectedListener(this);

            if (savedInstanceState == null)
                ShowAnimals();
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
            if (tab == m_AnimalTab || tab == m_MemberTab)
                return;

            base.OnTabReselected(tab);
        }

        public override void OnTabSelected(TabLayout.Tab tab)
        {
            if (tab == m_AnimalTab || tab == m_MemberTab)
            {
                if (m_IgnoreOnSelect)
                    return;

                if (tab == m_AnimalTab)
                    ShowAnimals();
                else
                    ViewModel.NavigationService.Navigate<MemberSearchViewModel, SearchCategoryViewModel.InitParameter>(
                        new SearchCategoryViewModel.InitParameter { SearchQuery = ViewModel.SearchQuery });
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

        private void ShowAnimals()
        {
            ViewModel.NavigationService.Navigate<AnimalSearchViewModel, SearchCategoryViewModel.InitParameter>(
                new SearchCategoryViewModel.InitParameter { SearchQuery = ViewModel.SearchQuery });
        }
        #endregion
    }
}
