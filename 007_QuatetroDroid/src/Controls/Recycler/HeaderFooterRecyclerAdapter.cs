/*
 * Wraps a bound item list with an optional extra row at the start and at the end. When the header
 * is on, item count, view types, item lookup and binding all account for the extra row. Header and
 * footer rows are bound to the view model of the host view of type T, found through the binding
 * context, instead of to a list item. Their special view types are turned into layouts by the item
 * template selector.
 */
using Android.Views;
using Java.Interop;
using Quatetro.Droid.Views;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Collections;
using Android.Support.V7.Widget;
using MvvmCross.Binding.Extensions;
using System;

namespace Quatetro.Droid.Controls.Recycler
{
    internal class HeaderFooterRecyclerAdapter<T> : MvxRecyclerAdapter where T : CommonHostView
    {
        /// <summary>
        /// These are negative so they cannot collide with the positive layout resource ids used as
        /// ordinary view types. The item template selector has to map them to real layouts.
        /// </summary>
        private const int HeaderViewType = -1337;
        private const int FooterViewType = -1338;

        private bool m_WithHeader;
        private bool m_WithFooter;
        /// <summary>
        /// Every assignment is followed by a full data-set refresh.
        /// </summary>
        public override IEnumerable ItemsSource
        {
            get => base.ItemsSource;
            set
            {
                base.ItemsSource = value;
                NotifyDataSetChanged();
            }
        }
        public HeaderFooterRecyclerAdapter(bool withHeader, bool withFooter)
        {
            m_WithHeader = withHeader;
            m_WithFooter = withFooter;
            ReloadOnAllItemsSourceSets = true;
        }
        public override int ItemCount
        {
            get
            {
                // Example: 10 items with both header and footer gives 12, with the header at 0 and
                // the footer at 11.
                int counter = ItemsSource.Count();
                if (m_WithHeader)
                {
                    counter++;
                }
                if (m_WithFooter)
                {
                    counter++;
                }
                return counter;
            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Header and footer rows get the host view's view model as their data context, or null
            // if the layout inflater holder is not a T.
            if (IsPositionFooter(position) || IsPositionHeader(position))
            {
                (holder as IMvxRecyclerViewHolder).DataContext = (BindingContext.LayoutInflaterHolder as T)?.ViewModel;
            }
            else
            {
                base.OnBindViewHolder(holder, position);
            }
        }
        public override int GetItemViewType(int position)
        {
            if (IsPositionHeader(position))
            {
                return HeaderViewType;
            }
            if (IsPositionFooter(position))
            {
                return FooterViewType;
            }
            return base.GetItemViewType(position);
        }

        private bool IsPositionHeader(int pos)
        {
            return m_WithHeader && pos == 0;
        }
        private bool IsPositionFooter(int pos)
        {
            // Relies on ItemCount, so with a footer enabled the last position, after both extra
            // rows are counted, is the footer.
            return m_WithFooter && pos == ItemCount - 1;
        }

        public override object GetItem(int position)
        {
            try
            {
                // With a header, positions above 0 shift down by one, so position 1 returns the
                // first item. Any exception from the lookup yields null.
                if (position < 0 && m_WithHeader)
                {
                    return null;
                }
                if (m_WithHeader && position > 0)
                {
                    return base.GetItem(position - 1);
                }
                return base.GetItem(position);
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            // The selector must return a layout id for the header and footer markers.
            if (viewType == HeaderViewType || viewType == FooterViewType)
            {
                viewType = ItemTemplateSelector.GetItemLayoutId(viewType);
            }
            return base.InflateViewForHolder(parent, viewType, bindingContext);
        }
    }
}
