/*
 * A bindable view pager that, when built with its own NewsViewPagerAdapter, gives that adapter a
 * weak reference back to itself. The adapter can then reach the pager without keeping it alive.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Joker.Droid.Controls;

namespace Quatetro.Droid.Controls.News
{
    public class NewsViewPager : MvxBindableViewPager
    {
        public NewsViewPager(Context context, IAttributeSet attrs) : base(context, attrs, new NewsViewPagerAdapter(context))
        {
            (Adapter as NewsViewPagerAdapter).ViewPager = new System.WeakReference<NewsViewPager>(this);
        }

        public NewsViewPager(Context context, IAttributeSet attrs, NewsViewPagerAdapter adapter) : base(context, attrs, adapter)
        {
        }
    }
}
