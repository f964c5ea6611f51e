using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Quatetro.ViewModels.Favorites;

namespace Quatetro.Droid.Views.Favorites
{
    /// <summary>
    /// Favourites, opened from the More menu. It hosts the favourite animals
    /// (FavoriteAnimalsFragment) and the favourite litters (FavoriteBreedsFragment) in
    /// content_frame, switched by two tabs.
    /// </summary>
    [Activity(NoHistory = false
        , LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    internal class FavoriteView : PawMenuBaseView<FavoriteViewModel>
    {
        #region Members
        private const string SavedTabKey = "__savedFavoriteTab";

        bool m_IgnoreOnSelect;
        TabLayout m_TabLayout;
        TabLayout.Tab m_AnimalTab;
        TabLayout.Tab m_BreedTab;
        #endregion

        #region Construction
        public FavoriteView() :
            base(Resource.Layout.favorite_view)
        { }
        #endregion

        #region Controller Events
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            m_TabLayout = FindViewById<TabLayout>(Resource.Id.favorite_tabLayout);
            m_AnimalTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_animals"));
            m_BreedTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_breeds"));
            m_TabLayout.AddTab(m_AnimalTab);
            m_TabLayout.AddTab(m_BreedTab);
            m_TabLayout.SetOnTabSelectedListener(this);

            if (savedInstanceState == null)
                ViewModel.NavigationService.Navigate<FavoriteAnimalsViewModel>();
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
            if (tab == m_AnimalTab || tab == m_BreedTab)
                return;

            base.OnTabReselected(tab);
        }

        public override void OnTabSelected(TabLayout.Tab tab)
        {
            if (tab == m_AnimalTab || tab == m_BreedTab)
            {
                if (m_IgnoreOnSelect)
                    return;

                if (tab == m_AnimalTab)
                    ViewModel.NavigationService.Navigate<FavoriteAnimalsViewModel>();
                else
                    ViewModel.NavigationService.Navigate<FavoriteBreedsViewModel>();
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
        #endregion
    }
}
