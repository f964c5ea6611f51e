/*
 * Wraps a RecyclerView with a linear layout manager and an MvvmCross adapter so that list binding
 * and paging can be driven from view-model commands. ItemsSource, ItemTemplateId, ItemClick and
 * ItemLongClick pass straight through to the adapter. OnScrolled caches the first visible
 * position, the visible count and the total count. It uses them to run ScrolledNearEnd once for
 * each total count. OnScrollStateChanged reuses the same cached values to run OverScrolled when
 * scrolling stops with the last item in view.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using MvvmCross.Binding.Attributes;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Quatetro.Droid.Controls
{
    [Register("quatetro.droid.controls.MvxOverScrollingRecyclerView")]
    public class MvxOverScrollingRecyclerView : RecyclerView
    {
        /// <summary>
        /// Subclasses override this to pick vertical. It is read only once, in the constructor, to
        /// build the layout manager.
        /// </summary>
        protected virtual int Orientation { get { return LinearLayoutManager.Horizontal; } }
        protected int m_FirstVisibleItem;
        protected int m_VisibleItemCount;
        protected int m_TotalItemCount;

        /// <summary>
        /// With 20 items and the default of 3, ScrolledNearEnd fires once first + visible exceeds
        /// 17, e.g. first 10 with 8 visible gives 18.
        /// </summary>
        public int ScrollNearEndLimit { get; set; } = 3;

        /// <summary>
        /// Latch that keeps ScrolledNearEnd from firing on every scroll pixel; OnScrolled clears it
        /// when the total item count changes.
        /// </summary>
        private bool m_ScrollActionHandled = false;
        private LinearLayoutManager m_LayoutManager;
        /// <summary>
        /// Used when the runtime wraps an existing Java object, so no layout manager or adapter is
        /// set here.
        /// </summary>
        protected MvxOverScrollingRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        public MvxOverScrollingRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, new MvxRecyclerAdapter())
        {
        }

        public MvxOverScrollingRecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, new MvxRecyclerAdapter())
        {
        }

        public MvxOverScrollingRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            // With a null adapter, neither a layout manager nor an adapter is set.
            if (adapter == null)
            {
                return;
            }

            SetLayoutManager(new LinearLayoutManager(context, Orientation, false));

            // Takes the item template id from the XML attributes so that items inflate with the
            // template named in the layout.
            var itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            adapter.ItemTemplateId = itemTemplateId;
            Adapter = adapter;
        }

        /// <summary>
        /// Sealed so every layout manager change also refreshes m_LayoutManager, which holds null
        /// for a manager that is not linear.
        /// </summary>
        public sealed override void SetLayoutManager(RecyclerView.LayoutManager layout)
        {
            base.SetLayoutManager(layout);

            m_LayoutManager = layout as LinearLayoutManager;
        }

        public override void OnScrollStateChanged(int state)
        {
            // The sum equals the total only when the last item is in view, and
            // this fires on every such stop.
            if (state == RecyclerView.ScrollStateIdle && m_TotalItemCount > 0 && m_FirstVisibleItem + m_VisibleItemCount == m_TotalItemCount)
            {
                if (OverScrolled != null && OverScrolled.CanExecute(null))
                {
                    OverScrolled.Execute(null);
                }
            }

            base.OnScrollStateChanged(state);
        }

        public override void OnScrolled(int dx, int dy)
        {
            // ChildCount counts the views currently attached, which serves as the number of
            // visible items.
            var totCount = GetLayoutManager().ItemCount;
            var firstvisible = (GetLayoutManager() as LinearLayoutManager).FindFirstVisibleItemPosition();
            var visCount = GetLayoutManager().ChildCount;

            // A new total, such as after another page is appended, re-arms the near-end trigger.
            if (m_TotalItemCount != totCount)
            {
                m_ScrollActionHandled = false;
            }

            m_FirstVisibleItem = firstvisible;
            m_VisibleItemCount = visCount;
            m_TotalItemCount = totCount;

            if (!m_ScrollActionHandled)
            {
                if (m_TotalItemCount > 0 && m_FirstVisibleItem + m_VisibleItemCount > m_TotalItemCount - ScrollNearEndLimit)
                {
                    // The latch is set before the command runs, so it stays set even if CanExecute
                    // is false.
                    m_ScrollActionHandled = true;

                    if (ScrolledNearEnd != null && ScrolledNearEnd.CanExecute(null))
                    {
                        ScrolledNearEnd.Execute(null);
                    }
                }
            }
            base.OnScrolled(dx, dy);
        }
        public ICommand OverScrolled { get; set; }

        public ICommand ScrolledNearEnd { get; set; }

        public new IMvxRecyclerAdapter Adapter
        {
            get { return GetAdapter() as IMvxRecyclerAdapter; }

            set
            {
                var existingAdapter = Adapter;
                // Assigning the same adapter again does nothing.
                if (existingAdapter == value)
                    return;

                // transfer MVVM Cross properties to new adapter
                if (value != null && existingAdapter != null)
                {
                    value.ItemsSource = existingAdapter.ItemsSource;
                    value.ItemTemplateId = existingAdapter.ItemTemplateId;
                    value.ItemClick = existingAdapter.ItemClick;
                    value.ItemLongClick = existingAdapter.ItemLongClick;

                    // Passing false keeps the existing item views in place instead of recycling
                    // them all up front.
                    SwapAdapter((RecyclerView.Adapter)value, false);
                }
                else
                {
                    // This path covers a first assignment or a null on either side, so no
                    // properties are carried over.
                    SetAdapter((RecyclerView.Adapter)value);
                }
            }
        }

        /// <summary>
        /// MvvmCross resets this to null when the binding is cleared. All four pass-through
        /// properties depend on Adapter being set.
        /// </summary>
        [MvxSetToNullAfterBinding]
        public System.Collections.IEnumerable ItemsSource
        {
            get { return Adapter.ItemsSource; }
            set { Adapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get { return Adapter.ItemTemplateId; }
            set { Adapter.ItemTemplateId = value; }
        }

        public ICommand ItemClick
        {
            get { return Adapter.ItemClick; }
            set { Adapter.ItemClick = value; }
        }

        public ICommand ItemLongClick
        {
            get { return Adapter.ItemLongClick; }
            set { Adapter.ItemLongClick = value; }
        }

        public LinearLayoutManager GetLinearLayoutManager()
        {
            // Returns the manager cached by SetLayoutManager.
            return m_LayoutManager;
        }

    }
}
