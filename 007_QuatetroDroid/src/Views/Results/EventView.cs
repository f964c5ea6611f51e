using Android.App;
using Quatetro.ViewModels.Results;

namespace Quatetro.Droid.Views.Results
{
    /// <summary>
    /// Events; each one opens its results.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class EventView : PawMenuBaseView<EventViewModel>
    {
        public EventView() : base(Resource.Layout.event_view)
        {
        }
    }
}
