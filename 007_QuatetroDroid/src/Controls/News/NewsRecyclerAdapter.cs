/*
 * Specialises the header/footer recycler adapter for the news screen. Rows holding an image
 * gallery have their page indicator wired once when created, and are sent back to the first page
 * whenever they are bound.
 */
using Android.Views;
using Joker.Droid.Controls;
using Android.Support.V7.Widget;
using Quatetro.Droid.Controls.Recycler;
using Quatetro.Droid.Controls.ViewPageIndicator;
using Quatetro.Droid.Views.News;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Quatetro.Droid.Controls.News
{
    internal class NewsRecyclerAdapter : HeaderFooterRecyclerAdapter<NewsView>
    {
        public NewsRecyclerAdapter(bool withHeader, bool withFooter) : base(withHeader, withFooter) { }

        /// <summary>
        /// Recycled gallery rows keep the page they were left on. So after binding, any row with
        /// both a pager and an indicator scrolls back to page 0 with animation.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);

            View v = holder.ItemView;
            MvxBindableViewPager pager = v.FindViewById<MvxBindableViewPager>(Resource.Id.pager);
            CirclePageIndicator indicator = v.FindViewById<CirclePageIndicator>(Resource.Id.indicator);
            if (pager != null && indicator != null)
            {
                pager.SetCurrentItem(0, true);
            }
        }
        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            View v = base.InflateViewForHolder(parent, viewType, bindingContext);
            // View types are layout ids here, so this matches only gallery rows. The indicator is
            // attached once at inflation rather than on every bind.
            if (viewType == Resource.Layout.NewsImageGalleryListItem)
            {
                MvxBindableViewPager pager = v.FindViewById<MvxBindableViewPager>(Resource.Id.pager);
                CirclePageIndicator indicator = v.FindViewById<CirclePageIndicator>(Resource.Id.indicator);
                pager.SetCurrentItem(0, false);
                indicator.SetViewPager(pager);
            }

            return v;
        }
    }
}
