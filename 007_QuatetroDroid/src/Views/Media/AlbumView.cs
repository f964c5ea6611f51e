using Android.App;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.Media
{
    /// <summary>
    /// The pictures of an album; the owner can add and remove pictures.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class AlbumView : PawMenuBaseView<AlbumViewModel>
    {
        public AlbumView() : base(Resource.Layout.album_view)
        {
        }
    }
}
