using Android.App;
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
    internal class FavoriteView : TwoTabHostView<FavoriteViewModel>
    {
        public FavoriteView() :
            base(Resource.Layout.favorite_view, Resource.Id.favorite_tabLayout, "tab_animals", "tab_breeds")
        { }

        protected override void ShowFirst()
        {
            ViewModel.NavigationService.Navigate<FavoriteAnimalsViewModel>();
        }

        protected override void ShowSecond()
        {
            ViewModel.NavigationService.Navigate<FavoriteBreedsViewModel>();
        }
    }
}
