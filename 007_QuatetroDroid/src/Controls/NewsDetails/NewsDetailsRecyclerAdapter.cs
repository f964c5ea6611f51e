/*
 * Uses the header/footer recycler adapter for the news details screen with both the header and
 * footer turned off, so positions map straight to items.
 */
using Android.Views;
using Java.Interop;
using Android.Support.V7.Widget;
using Quatetro.Droid.Controls.Recycler;
using Quatetro.Droid.Views.News;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Quatetro.Droid.Controls.NewsDetails
{
    internal class NewsDetailsRecyclerAdapter : HeaderFooterRecyclerAdapter<NewsDetailsView>
    {
        public NewsDetailsRecyclerAdapter() : base(false, false) { }
    }
}
