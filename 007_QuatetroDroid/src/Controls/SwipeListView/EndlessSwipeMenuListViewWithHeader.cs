/*
 * List view that builds its own adapter stack. A SwipeMenuAdapter uses the MvvmCross item template
 * named in the XML attributes and is wrapped in a HeaderSwipeMenuAdapter together with optional
 * header and footer views. Those layouts come from the ListView header and footer attributes, and
 * each is inflated through the current MvvmCross binding context.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using System.Collections.Generic;

namespace Quatetro.Droid.Controls.SwipeListView
{
	public class EndlessSwipeMenuListViewWithHeader : EndlessSwipeMenuListView
	{
		/// <summary>
		/// Sentinel meaning no header or footer layout was given.
		/// </summary>
		private const int DEFAULT_HEADER_ID = -1;

		private int _footerId;
		private int _headerId;

		/// <summary>
		/// Passes a null adapter to the base, so the wrapped adapter assigned at the end is the one
		/// the list uses.
		/// </summary>
		public EndlessSwipeMenuListViewWithHeader(Context context, IAttributeSet attrs) : base(context, attrs, null)
		{
			var adapter = new SwipeMenuAdapter(context);

			// Must run before GetHeaders and GetFooters, which read the ids it sets.
			ApplyAttributes(context, attrs);

			var itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
			adapter.ItemTemplateId = itemTemplateId;

			var headers = GetHeaders();
			var footers = GetFooters();
			var headerSMAdapter = new HeaderSwipeMenuAdapter(headers, footers , adapter);

			Adapter = headerSMAdapter;
		}

		protected EndlessSwipeMenuListViewWithHeader(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// These four overrides only forward to the base.
		/// </summary>
		public override void SmoothScrollToPosition(int position)
		{
			base.SmoothScrollToPosition(position);
		}

		public override void SmoothScrollToPosition(int position, int boundPosition)
		{
			base.SmoothScrollToPosition(position, boundPosition);
		}

		public override void SmoothScrollToPositionFromTop(int position, int offset)
		{
			base.SmoothScrollToPositionFromTop(position, offset);
		}

		public override void SmoothScrollToPositionFromTop(int position, int offset, int duration)
		{
			base.SmoothScrollToPositionFromTop(position, offset, duration);
		}

		private void ApplyAttributes(Context context, IAttributeSet attrs)
		{
			// Reset first, so a missing attribute leaves the sentinel in place.
			_headerId = DEFAULT_HEADER_ID;
			_footerId = DEFAULT_HEADER_ID;

			using (DisposableTypedArray a = context.ObtainDisposableStyledAttributes(attrs, Resource.Styleable.ListView))
			{
				// Each yielded value is compared with the footer and header attribute indices; any
				// other value is ignored.
				foreach (var attrIndex in a)
				{
                    if (attrIndex == Resource.Styleable.ListView_footer)
                    {
                        _footerId = a.GetResourceId(attrIndex, DEFAULT_HEADER_ID);
                    }
                    else if (attrIndex == Resource.Styleable.ListView_header)
                    {
                        _headerId = a.GetResourceId(attrIndex, DEFAULT_HEADER_ID);
                    }
                }
			}
		}

		/// <summary>
		/// Returns an empty list for the sentinel id; otherwise it returns one selectable entry
		/// with no data.
		/// </summary>
		private IList<ListView.FixedViewInfo> GetFixedViewInfos(int resource_id)
		{
			var result = new List<ListView.FixedViewInfo>();

			var header = GetBoundView(resource_id);
			if (header != null)
			{
				var info = new ListView.FixedViewInfo(this)
				{
					Data = null,
					IsSelectable = true,
					View = header
				};
				result.Add(info);
			}
			return result;
		}

		private IList<ListView.FixedViewInfo> GetFooters()
		{
			return GetFixedViewInfos(_footerId);
		}

		private IList<ListView.FixedViewInfo> GetHeaders()
		{
			return GetFixedViewInfos(_headerId);
		}

		private View GetBoundView(int id)
		{
			if (id == DEFAULT_HEADER_ID)
				return null;

			// Inflated without a parent view.
			return MvxAndroidBindingContextHelpers.Current().BindingInflate(id, null);
		}
	}
}
