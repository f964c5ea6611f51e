using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Quatetro.Droid.Controls.SwipeListView
{
    /// <summary>
    /// Bound list whose rows come from a SwipeMenuAdapter. Without an adapter of its own it
    /// creates one and gives it the item template of the layout; a subclass that passes null
    /// assigns its adapter itself.
    /// </summary>
    [Register("quatetro.droid.controls.swipelistview.SwipeMenuListView")]
    public class SwipeMenuListView : MvxListView
    {
        public SwipeMenuListView(Context context, IAttributeSet attrs) : this(context, attrs, new SwipeMenuAdapter(context))
        {
        }

        public SwipeMenuListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs, adapter)
        {
            if (adapter == null)
            {
                return;
            }

            if (adapter is MvxAdapter mvxAdapter)
            {
                mvxAdapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            }
            Adapter = adapter;
        }

        protected SwipeMenuListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
