/*
 * A list view that binds through a new MoreAdapter unless another adapter is passed in, and
 * registers itself as its own scroll listener in both constructors.
 */
using Android.Content;
using Android.Util;
using Joker.Droid.Controls;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Quatetro.Droid.Controls.More
{
    public class MoreListView : MvxListViewScrollHelper
    {
        public MoreListView(Context context, IAttributeSet attrs)
            : base(context, attrs, new MoreAdapter(context))
        {
            SetOnScrollListener(this);
        }

        public MoreListView(Context context, IAttributeSet attrs, IMvxAdapter adapter)
            : base(context, attrs, adapter)
        {
            SetOnScrollListener(this);
        }
    }
}
