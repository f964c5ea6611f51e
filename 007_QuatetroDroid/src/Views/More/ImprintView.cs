using Android.App;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.More
{
    /// <summary>
    /// The imprint, opened from the More menu or by a link.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class ImprintView : PawMenuBaseView<ImprintViewModel>
    {
        public ImprintView() : base(Resource.Layout.imprint_view)
        {
        }
    }
}
