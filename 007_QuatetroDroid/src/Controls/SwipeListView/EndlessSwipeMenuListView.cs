/*
 * List view that registers itself as its own scroll listener and runs bound commands.
 * ScrolledNearEnd runs once when the last few rows come into view, and OverScrolled runs when
 * scrolling stops with the final row visible. The three saved scroll positions are shared between
 * the two callbacks.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using System.Windows.Input;

namespace Quatetro.Droid.Controls.SwipeListView
{
	[Register("quatetro.droid.controls.swipelistview.EndlessSwipeMenuListView")]
	public class EndlessSwipeMenuListView : SwipeMenuListView, AbsListView.IOnScrollListener
	{
		private int m_FirstVisibleItem;
		private int m_VisibleItemCount;
		private int m_TotalItemCount;
		/// <summary>
		/// Set once ScrolledNearEnd fires and cleared whenever the item count changes, so the
		/// command runs at most once per count.
		/// </summary>
		private bool m_ScrollActionHandled;

		public int ScrollNearEndLimit
		{ get; set; } = 3;

		public EndlessSwipeMenuListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			SetOnScrollListener(this);
		}

		public EndlessSwipeMenuListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs, adapter)
		{
			SetOnScrollListener(this);
		}

		protected EndlessSwipeMenuListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public ICommand OverScrolled
		{
			get; set;
		}

		public ICommand ScrolledNearEnd
		{
			get; set;
		}

		void AbsListView.IOnScrollListener.OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			if (m_TotalItemCount != totalItemCount)
			{
				m_ScrollActionHandled = false;
			}

			m_FirstVisibleItem = firstVisibleItem;
			m_VisibleItemCount = visibleItemCount;
			m_TotalItemCount = totalItemCount;
			// With 20 items and a limit of 3, first 10 plus 8 visible gives 18 > 17, so it fires.
			// An empty list never fires.
			if (!m_ScrollActionHandled && m_TotalItemCount > 0 && m_FirstVisibleItem + m_VisibleItemCount > m_TotalItemCount - ScrollNearEndLimit)
			{
				m_ScrollActionHandled = true;
				if (ScrolledNearEnd != null && ScrolledNearEnd.CanExecute(null))
				{
					ScrolledNearEnd.Execute(null);
				}
			}
		}

		void AbsListView.IOnScrollListener.OnScrollStateChanged(AbsListView view, ScrollState scrollState)
		{
			// Uses the positions saved by the last OnScroll; equality means the last item is on
			// screen.
			if (scrollState == ScrollState.Idle && m_TotalItemCount > 0 && m_FirstVisibleItem + m_VisibleItemCount == m_TotalItemCount && OverScrolled != null && OverScrolled.CanExecute(null))
			{
				OverScrolled.Execute(null);
			}
		}

		/// <summary>
		/// Write-only; both setters just start a smooth scroll to the given position.
		/// </summary>
		public int ScrollToElementMiddleToggle
		{
			set
			{
				SmoothScrollToPosition(value);
			}
		}

		public int ScrollToElementToggle
		{
			set
			{
				SmoothScrollToPosition(value);
			}
		}
	}
}
