/*
 * Every OnScroll and OnScrollStateChanged call goes to one ScrollNearEndTracker, and the bindable
 * command and listener properties read and write that tracker's settings directly. Items and
 * template live on the adapter, which must be an MvxAdapter for ItemsSource and ItemTemplateId to
 * have any effect. Setting a new source also resets the tracker.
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
	/// A bound list that is its own scroll listener (subclasses register it): it asks for more
	/// near the end, reports stopping at the end and tells a listener the scroll direction.
	/// </summary>
	[Register("joker.droid.controls.MvxListViewScrollHelper")]
	public class MvxListViewScrollHelper : MvxListView, AbsListView.IOnScrollListener
	{
		/// <summary>
		/// Holds all scroll state; being protected, subclasses can read the positions it records.
		/// </summary>
		protected readonly ScrollNearEndTracker m_Tracker = new ScrollNearEndTracker();

		public MvxListViewScrollHelper(Context context, IAttributeSet attrs)
			: this(context, attrs, new MvxAdapter(context))
		{
		}

		public MvxListViewScrollHelper(Context context, IAttributeSet attrs, IMvxAdapter adapter)
			: base(context, attrs, adapter)
		{
			// The template id is read from the layout attributes only for an MvxAdapter; other
			// adapters are left untouched.
			if (adapter is MvxAdapter mvxAdapter && attrs != null)
			{
				mvxAdapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
			}
		}

		/// <summary>
		/// Used by the Android runtime to wrap an existing Java object; no template is read here.
		/// </summary>
		protected MvxListViewScrollHelper(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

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

		[MvxSetToNullAfterBinding]
		public IEnumerable ItemsSource
		{
			get { return (Adapter as MvxAdapter)?.ItemsSource; }
			set
			{
				MvxAdapter adapter = Adapter as MvxAdapter;
				// With any other adapter the value is dropped and the tracker is not reset.
				if (adapter == null) return;
				adapter.ItemsSource = value;
				// Resetting zeroes the stored total, so ScrolledNearEnd can fire again even when
				// the new list has the same count as the old one.
				m_Tracker.Reset();
			}
		}

		public int ItemTemplateId
		{
			// Reads 0 when the adapter is not an MvxAdapter.
			get { return (Adapter as MvxAdapter)?.ItemTemplateId ?? 0; }
			set
			{
				if (Adapter is MvxAdapter adapter) adapter.ItemTemplateId = value;
			}
		}

		/// <summary>
		/// Virtual so subclasses can extend it; the tracker's result, whether ScrolledNearEnd ran,
		/// is dropped here.
		/// </summary>
		public virtual void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			m_Tracker.OnScroll(firstVisibleItem, visibleItemCount, totalItemCount);
		}

		public virtual void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
		{
			m_Tracker.OnScrollStateChanged(scrollState);
		}
	}
}
