using System.Windows.Input;

using Android.Widget;

using Joker.Droid.Controls.FAB;

namespace Joker.Droid.Controls
{
	/// <summary>
	/// The scroll bookkeeping the bindable lists share: it runs ScrolledNearEnd once per total item
	/// count when the visible rows come within ScrollNearEndLimit of the end, runs OverScrolled when
	/// scrolling stops with the last row in view, and tells a direction listener which way the list
	/// moved.
	/// </summary>
	public class ScrollNearEndTracker
	{
		private int m_FirstVisibleItem;
		private int m_VisibleItemCount;
		private int m_TotalItemCount;
		private bool m_ScrollActionHandled;

		public int ScrollNearEndLimit { get; set; } = 3;

		public ICommand ScrolledNearEnd { get; set; }

		public ICommand OverScrolled { get; set; }

		public IScrollDirectionListener DirectionListener { get; set; }

		public int FirstVisibleItem
		{
			get { return m_FirstVisibleItem; }
		}

		public int VisibleItemCount
		{
			get { return m_VisibleItemCount; }
		}

		public int TotalItemCount
		{
			get { return m_TotalItemCount; }
		}

		/// <summary>
		/// Returns true when this call ran ScrolledNearEnd.
		/// </summary>
		public bool OnScroll(int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			// A new total, such as a newly loaded page, re-arms the near-end trigger.
			if (m_TotalItemCount != totalItemCount)
			{
				m_ScrollActionHandled = false;
			}

			if (DirectionListener != null && m_TotalItemCount == totalItemCount && firstVisibleItem != m_FirstVisibleItem)
			{
				if (firstVisibleItem > m_FirstVisibleItem) DirectionListener.OnScrollDown();
				else DirectionListener.OnScrollUp();
			}

			m_FirstVisibleItem = firstVisibleItem;
			m_VisibleItemCount = visibleItemCount;
			m_TotalItemCount = totalItemCount;

			if (m_ScrollActionHandled || m_TotalItemCount <= 0 || m_FirstVisibleItem + m_VisibleItemCount <= m_TotalItemCount - ScrollNearEndLimit)
			{
				return false;
			}

			// Set before executing, so a command that cannot execute is not retried until the
			// total changes.
			m_ScrollActionHandled = true;
			ICommand command = ScrolledNearEnd;
			if (command == null || !command.CanExecute(null)) return false;
			command.Execute(null);
			return true;
		}

		/// <summary>
		/// Returns true when this call ran OverScrolled.
		/// </summary>
		public bool OnScrollStateChanged(ScrollState scrollState)
		{
			if (scrollState != ScrollState.Idle || m_TotalItemCount <= 0 || m_FirstVisibleItem + m_VisibleItemCount != m_TotalItemCount)
			{
				return false;
			}
			ICommand command = OverScrolled;
			if (command == null || !command.CanExecute(null)) return false;
			command.Execute(null);
			return true;
		}

		/// <summary>
		/// Forgets the last position, so the next scroll over a reloaded list can fire again.
		/// </summary>
		public void Reset()
		{
			m_FirstVisibleItem = 0;
			m_VisibleItemCount = 0;
			m_TotalItemCount = 0;
			m_ScrollActionHandled = false;
		}
	}
}
