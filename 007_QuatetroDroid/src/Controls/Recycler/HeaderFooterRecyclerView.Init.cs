using Android.Content;
using Android.Util;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace Quatetro.Droid.Controls.Recycler
{
    internal partial class HeaderFooterRecyclerView<T>
    {
        /// <summary>
        /// The base sets up the layout manager and the adapter. Init runs last, so a subclass can
        /// install its template selector on the ready adapter; with no adapter there is nothing
        /// to set up and Init is skipped.
        /// </summary>
        public HeaderFooterRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle, adapter)
        {
            if (adapter == null)
            {
                return;
            }
            Init();
        }
    }
}
