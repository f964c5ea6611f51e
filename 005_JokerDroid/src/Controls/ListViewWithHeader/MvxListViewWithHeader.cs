using System;
using System.Collections;
using System.Windows.Input;

using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.Attributes;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Joker.Droid.Controls.ListViewWithHeader
{
	/// <summary>
	/// A bound list with an optional header and footer template (the header and footer attributes
	/// of the ListView styleable) that asks for the next page when the visible rows near the end.
	/// </summary>
	[Register("joker.droid.controls.listviewwithheader.MvxListViewWithHeader")]
	public class MvxListViewWithHeader : MvxListViewScrollHelper
	{
		public const int NoTemplate = -1;

		private ICommand m_ItemClick;

		public MvxListViewWithHeader(Context context, IAttributeSet attrs)
			: this(context, attrs, new MvxAdapter(context))
		{
		}

		public MvxListViewWithHeader(Context context, IAttributeSet attrs, IMvxAdapter adapter)
			: base(context, attrs, adapter)
		{
			HeaderTemplateId = NoTemplate;
			FooterTemplateId = NoTemplate;
			ApplyAttributes(context, attrs);

			HeaderView = AddFixedView(HeaderTemplateId, true);
			FooterView = AddFixedView(FooterTemplateId, false);

			SetOnScrollListener(this);
		}

		protected MvxListViewWithHeader(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public int HeaderTemplateId { get; private set; }
		public int FooterTemplateId { get; private set; }
		public View HeaderView { get; private set; }
		public View FooterView { get; private set; }

		public int HeaderCount
		{
			get { return HeaderView != null ? 1 : 0; }
		}

		public event EventHandler ScrolledNearEndReached;

		public ICommand ItemClick
		{
			get { return m_ItemClick; }
			set { m_ItemClick = value; }
		}

		public int ScrollToElementToggle
		{
			set { SmoothScrollToPosition(value + HeaderCount); }
		}

		/// <summary>
		/// Maps a row of the list (header included) to its bound item, or null for the header and
		/// footer rows.
		/// </summary>
		public object GetItemAtListPosition(int position)
		{
			int itemPosition = position - HeaderCount;
			MvxAdapter adapter = Adapter as MvxAdapter;
			if (adapter == null || itemPosition < 0) return null;
			IEnumerable source = adapter.ItemsSource;
			if (source == null) return null;
			int index = 0;
			foreach (object item in source)
			{
				if (index++ == itemPosition) return item;
			}
			return null;
		}

		/// <summary>
		/// What a tap on a row does: runs ItemClick with the row's item; header and footer rows run
		/// nothing. Returns whether the command ran.
		/// </summary>
		public bool PerformItemClick(int position)
		{
			object item = GetItemAtListPosition(position);
			ICommand command = m_ItemClick;
			if (item == null || command == null || !command.CanExecute(item)) return false;
			command.Execute(item);
			return true;
		}

		public override void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			bool ran = m_Tracker.OnScroll(firstVisibleItem, visibleItemCount, totalItemCount);
			if (ran) ScrolledNearEndReached?.Invoke(this, EventArgs.Empty);
		}

		private void ApplyAttributes(Context context, IAttributeSet attrs)
		{
			if (context == null || attrs == null) return;
			TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.ListView);
			if (a == null) return;
			try
			{
				HeaderTemplateId = a.GetResourceId(Resource.Styleable.ListView_header, NoTemplate);
				FooterTemplateId = a.GetResourceId(Resource.Styleable.ListView_footer, NoTemplate);
			}
			finally
			{
				a.Recycle();
			}
		}

		private View AddFixedView(int templateId, bool header)
		{
			if (templateId == NoTemplate || templateId == 0) return null;
			// Inflated through the current binding context, so the header and footer bind to the
			// screen's view model rather than to an item.
			IMvxAndroidBindingContext bindingContext = MvxAndroidBindingContextHelpers.Current();
			View view = bindingContext?.BindingInflate(templateId, null);
			if (view == null) return null;
			if (header) AddHeaderView(view);
			else AddFooterView(view);
			return view;
		}
	}
}
