using Android.App;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.Media
{
    /// <summary>
    /// Plays one video; a tap starts or pauses it.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class VideoView : PawMenuBaseView<VideoViewModel>
    {
        public VideoView() : base(Resource.Layout.video_view)
        {
        }
    }
}
