using Android.App;
using Quatetro.ViewModels.Search;

namespace Quatetro.Droid.Views
{
    /// <summary>
    /// Quick search for animals and members while typing.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class SearchView : PawMenuBaseView<SearchViewModel>
    {
        public SearchView() : base(Resource.Layout.search_view)
        {
        }
    }
}
