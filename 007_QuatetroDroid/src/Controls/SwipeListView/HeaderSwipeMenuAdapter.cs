using System;
using System.Collections;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Quatetro.Droid.Controls.SwipeListView
{
    /// <summary>
    /// Wraps a SwipeMenuAdapter with fixed header rows before and fixed footer rows after its
    /// items, as Android's header list adapter does. Positions 0 to headers-1 are the headers,
    /// the next Count of the wrapped adapter are its items, the rest are the footers. Binding
    /// ItemsSource and ItemTemplateId go to the wrapped adapter.
    /// </summary>
    public class HeaderSwipeMenuAdapter : BaseAdapter, IMvxAdapter
    {
        /// <summary>
        /// View type of header and footer rows; the list never recycles them into item rows.
        /// </summary>
        public const int ItemViewTypeHeaderOrFooter = -2;

        private readonly IList<ListView.FixedViewInfo> m_Headers;
        private readonly IList<ListView.FixedViewInfo> m_Footers;
        private readonly SwipeMenuAdapter m_Adapter;

        public HeaderSwipeMenuAdapter(IList<ListView.FixedViewInfo> headers, IList<ListView.FixedViewInfo> footers, SwipeMenuAdapter adapter)
        {
            m_Headers = headers ?? new List<ListView.FixedViewInfo>();
            m_Footers = footers ?? new List<ListView.FixedViewInfo>();
            m_Adapter = adapter;
        }

        public SwipeMenuAdapter WrappedAdapter => m_Adapter;

        public int HeadersCount => m_Headers.Count;

        public int FootersCount => m_Footers.Count;

        public IEnumerable ItemsSource
        {
            get { return m_Adapter?.ItemsSource; }
            set
            {
                if (m_Adapter == null)
                {
                    return;
                }
                m_Adapter.ItemsSource = value;
                NotifyDataSetChanged();
            }
        }

        public int ItemTemplateId
        {
            get { return m_Adapter?.ItemTemplateId ?? 0; }
            set
            {
                if (m_Adapter != null)
                {
                    m_Adapter.ItemTemplateId = value;
                }
            }
        }

        private int ItemsCount => m_Adapter?.Count ?? 0;

        public override int Count => HeadersCount + ItemsCount + FootersCount;

        public override int ViewTypeCount => m_Adapter?.ViewTypeCount ?? 1;

        /// <summary>
        /// The data of a fixed row, or the wrapped adapter's item.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            if (position < HeadersCount)
            {
                return m_Headers[position].Data;
            }
            int adjPosition = position - HeadersCount;
            if (adjPosition < ItemsCount)
            {
                return m_Adapter.GetItem(adjPosition);
            }
            return m_Footers[adjPosition - ItemsCount].Data;
        }

        /// <summary>
        /// Item rows keep the wrapped adapter's id; header and footer rows have id -1.
        /// </summary>
        public override long GetItemId(int position)
        {
            int adjPosition = position - HeadersCount;
            if (position >= HeadersCount && adjPosition < ItemsCount)
            {
                return m_Adapter.GetItemId(adjPosition);
            }
            return -1;
        }

        public override int GetItemViewType(int position)
        {
            int adjPosition = position - HeadersCount;
            if (position >= HeadersCount && adjPosition < ItemsCount)
            {
                return m_Adapter.GetItemViewType(adjPosition);
            }
            return ItemViewTypeHeaderOrFooter;
        }

        /// <summary>
        /// Fixed rows can be tapped only when marked selectable; item rows follow the wrapped
        /// adapter.
        /// </summary>
        public override bool IsEnabled(int position)
        {
            if (position < HeadersCount)
            {
                return m_Headers[position].IsSelectable;
            }
            int adjPosition = position - HeadersCount;
            if (adjPosition < ItemsCount)
            {
                return m_Adapter.IsEnabled(adjPosition);
            }
            return m_Footers[adjPosition - ItemsCount].IsSelectable;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position < HeadersCount)
            {
                return m_Headers[position].View;
            }
            int adjPosition = position - HeadersCount;
            if (adjPosition < ItemsCount)
            {
                return m_Adapter.GetView(adjPosition, convertView, parent);
            }
            return m_Footers[adjPosition - ItemsCount].View;
        }
    }
}
