/*
 * Bound grid that passes its scroll events to a ScrollNearEndTracker. The scroll properties (the
 * near-end limit, the near-end and overscroll commands, and the direction listener) all forward to
 * that one tracker. ItemsSource and ItemTemplateId work only when the adapter is an MvxAdapter. A
 * tap is mapped by position onto ItemsSource and runs ItemClick.
 */
using System;
using System.Collections;
using System.Windows.Input;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

using Joker.Droid.Controls.FAB;
using MvvmCross.Binding.Attributes;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Joker.Droid.Controls
{
	/// <summary>
	/// A bound grid with the same scroll helper as MvxListViewScrollHelper: more items near the
	/// end, a stop at the end and the scroll direction; a tap runs ItemClick with the cell's item.
	/// </summary>
	[Register("joker.droid.controls.MvxGridViewScrollHelper")]
	public class MvxGridViewScrollHelper : GridView, AbsListView.IOnScrollListener
	{
		private readonly ScrollNearEndTracker m_Tracker = new ScrollNearEndTracker();

		public MvxGridViewScrollHelper(Context context, IAttributeSet attrs)
			: this(context, attrs, new MvxAdapter(context))
		{
		}

		public MvxGridViewScrollHelper(Context context, IAttributeSet attrs, IMvxAdapter adapter)
			: base(context, attrs)
		{
			// The template is read only for an MvxAdapter when attributes are present.
			if (adapter is MvxAdapter mvxAdapter && attrs != null)
			{
				mvxAdapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
			}
			Adapter = adapter;
			// Registers this grid as its own scroll listener, so OnScroll and OnScrollStateChanged
			// below receive its events.
			SetOnScrollListener(this);
		}

		protected MvxGridViewScrollHelper(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public IMvxAdapter Adapter { get; set; }

		public int ScrollNearEndLimit
		{
			get { return m_Tracker.ScrollNearEndLimit; }
			set { m_Tracker.ScrollNearEndLimit = value; }
		}

		public ICommand ScrolledNearEnd
		{
			get { return m_Tracker.ScrolledNearEnd; }
			set { m_Tracker.ScrolledNearEnd = value; }
		}

		public ICommand OverScrolled
		{
			get { return m_Tracker.OverScrolled; }
			set { m_Tracker.OverScrolled = value; }
		}

		public IScrollDirectionListener ScrollDirectionListener
		{
			get { return m_Tracker.DirectionListener; }
			set { m_Tracker.DirectionListener = value; }
		}

		public ICommand ItemClick { get; set; }

		[MvxSetToNullAfterBinding]
		public IEnumerable ItemsSource
		{
			get { return (Adapter as MvxAdapter)?.ItemsSource; }
			set
			{
				MvxAdapter adapter = Adapter as MvxAdapter;
				// Without an MvxAdapter the value is dropped, and the tracker is not reset.
				if (adapter == null) return;
				adapter.ItemsSource = value;
				m_Tracker.Reset();
			}
		}

		public int ItemTemplateId
		{
			// Reads 0 without an MvxAdapter.
			get { return (Adapter as MvxAdapter)?.ItemTemplateId ?? 0; }
			set
			{
				if (Adapter is MvxAdapter adapter) adapter.ItemTemplateId = value;
			}
		}

		/// <summary>
		/// Runs ItemClick with the item at the tapped cell; returns whether it ran.
		/// </summary>
		public bool PerformItemClick(int position)
		{
			IEnumerable source = ItemsSource;
			ICommand command = ItemClick;
			// Walks the source by position. For example, position 2 runs the command with the
			// third item, and a position past the end returns false.
			if (source == null || command == null || position < 0) return false;
			int index = 0;
			foreach (object item in source)
			{
				if (index++ != position) continue;
				if (!command.CanExecute(item)) return false;
				command.Execute(item);
				return true;
			}
			return false;
		}

		public virtual void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			// The tracker's result is not used here. MvxListViewWithHeader raises
			// ScrolledNearEndReached on it instead.
			m_Tracker.OnScroll(firstVisibleItem, visibleItemCount, totalItemCount);
		}

		/// <summary>
		/// An override that does not call this stops the tracker from seeing scroll-state changes.
		/// </summary>
		public virtual void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
		{
			m_Tracker.OnScrollStateChanged(scrollState);
		}
	}
}
