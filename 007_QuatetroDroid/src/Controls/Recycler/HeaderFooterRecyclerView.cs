/*
 * A bindable RecyclerView that watches scrolling to fire two commands. ScrolledNearEnd runs once
 * the visible range comes within ScrollNearEndLimit items of the end; OverScrolled runs when
 * scrolling stops with the last item visible. OnScrolled records the visible range in fields that
 * OnScrollStateChanged reads later. A flag keeps the near-end command to a single run until the
 * total item count changes. Subclasses hook in through the virtual Init.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using MvvmCross.Droid.Support.V7.RecyclerView;
using System;
using System.Windows.Input;
using Android.Support.V7.Widget;

namespace Quatetro.Droid.Controls.Recycler
{
    [Register("quatetro.droid.controls.news.HeaderFooterRecyclerView")]
    internal partial class HeaderFooterRecyclerView<T> : MvxRecyclerView where T : Views.CommonHostView
    {
        /// <summary>
        /// A snapshot of the visible range, written in OnScrolled and read by OnScrollStateChanged.
        /// </summary>
        protected int m_FirstCompletelyVisibleItem;
        protected int m_FirstVisibleItem;
        protected int m_VisibleItemCount;
        protected int m_TotalItemCount;
        private bool m_ScrollActionHandled;

        /// <summary>
        /// Assumes the layout manager is a LinearLayoutManager or a subclass of it.
        /// </summary>
        public int FirstCompletelyVisibleItem
        {
            get => (GetLayoutManager() as LinearLayoutManager).FindFirstCompletelyVisibleItemPosition();
        }

        public int FirstVisibleItem
        {
            get => (GetLayoutManager() as LinearLayoutManager).FindFirstVisibleItemPosition();
        }

        public int VisibleItemCount
        {
            get => GetLayoutManager().ChildCount;
        }

        public int TotalItemCount
        {
            get => GetLayoutManager().ItemCount;
        }

        public HeaderFooterRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, null) { }

        public int ScrollNearEndLimit { get; set; } = 5;



        public HeaderFooterRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region public methods

        public virtual void Init()
        {
        }

        #endregion

        #region callbacks

        public override void OnScrollStateChanged(int state)
        {
            // Example: with 20 items, first visible 16 and 4 visible makes 20, so the command runs
            // when the list comes to rest. The command is skipped when it is unset or when
            // CanExecute returns false.
            if (state == RecyclerView.ScrollStateIdle && m_TotalItemCount > 0 && m_FirstVisibleItem + m_VisibleItemCount == m_TotalItemCount)
            {
                //Handle overscrolled action
                if (OverScrolled != null && OverScrolled.CanExecute(null))
                {
                    OverScrolled.Execute(null);
                }
            }

            base.OnScrollStateChanged(state);
        }
        public override void OnScrolled(int dx, int dy)
        {
            int totalItemCount = TotalItemCount;
            int firstVisibleItem = FirstVisibleItem;
            int visibleItemCount = VisibleItemCount;

            // A changed total, such as after more items are loaded, re-arms the near-end command.
            if (m_TotalItemCount != totalItemCount)
            {
                m_ScrollActionHandled = false;
            }
            m_FirstVisibleItem = firstVisibleItem;
            m_VisibleItemCount = visibleItemCount;
            m_TotalItemCount = totalItemCount;

            // Example with a limit of 5: 20 items, first visible 12 and 4 visible gives 16 > 15,
            // so the command runs once. The flag is set even when the command is missing or cannot
            // execute.
            if (!m_ScrollActionHandled && m_TotalItemCount > 0 && m_FirstVisibleItem + m_VisibleItemCount > m_TotalItemCount - ScrollNearEndLimit)
            {
                //Handle scrolled action
                m_ScrollActionHandled = true;
                if (ScrolledNearEnd != null && ScrolledNearEnd.CanExecute(null))
                {
                    ScrolledNearEnd.Execute(null);
                }
            }
            base.OnScrolled(dx, dy);
        }

        #endregion

        // Summary:
        //     The OverScroll action
        public ICommand OverScrolled { get; set; }
        //
        // Summary:
        //     Scroll near end event
        public ICommand ScrolledNearEnd { get; set; }
    }
}
