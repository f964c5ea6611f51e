/*
 * Activity for the More tab, launched as a single task. Init hides the up button and selects this
 * tab, and OnResume reruns Init so the tab is selected again on every return.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Joker.Droid;
using System.Linq;

namespace Quatetro.Droid.Views.More
{
    [Activity(NoHistory = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    class MoreView : PawMenuBaseView<ViewModels.MoreViewModel>
    {
        public MoreView() : base(Resource.Layout.MoreView)
        {
        }

        protected override void Init(Bundle savedInstanceState)
        {
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);

            // select tab. Handling comes after this call
            SelectOwnTab();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Passing null is enough because Init ignores the bundle.
            Init(null);
        }
    }
}
