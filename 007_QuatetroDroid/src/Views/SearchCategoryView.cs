using Android.App;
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
    internal class SearchCategoryView : TwoTabHostView<SearchCategoryViewModel>
    {
        public SearchCategoryView() :
            base(Resource.Layout.search_category_view, Resource.Id.search_tabLayout, "tab_animals", "tab_members")
        { }

        protected override void ShowFirst()
        {
            ViewModel.NavigationService.Navigate<AnimalSearchViewModel, SearchCategoryViewModel.InitParameter>(
                new SearchCategoryViewModel.InitParameter { SearchQuery = ViewModel.SearchQuery });
        }

        protected override void ShowSecond()
        {
            ViewModel.NavigationService.Navigate<MemberSearchViewModel, SearchCategoryViewModel.InitParameter>(
                new SearchCategoryViewModel.InitParameter { SearchQuery = ViewModel.SearchQuery });
        }
    }
}
