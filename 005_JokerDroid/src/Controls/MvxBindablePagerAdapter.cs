/*
 * Pager adapter that makes one bound page per item of ItemsSource. InstantiateItem wraps the item
 * in an MvxBindableItemView, adds it to the container and returns the view itself as the page key.
 * IsViewFromObject matches that key by reference. SetItemsSource and the collection's change
 * events call NotifyDataSetChanged, and because GetItemPosition returns PositionNone, the pager
 * then re-creates its pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;

using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Joker.Droid.Controls
{
	/// <summary>
	/// Pages for a bound list: one page per item of ItemsSource, each inflated from ItemTemplateId
	/// with the item as its data context; a changing collection refreshes the pages.
	/// </summary>
	public class MvxBindablePagerAdapter : PagerAdapter
	{
		private IEnumerable m_ItemsSource;
		/// <summary>
		/// The current source, if it is observable, kept so its handler can be detached on
		/// replacement.
		/// </summary>
		private INotifyCollectionChanged m_ObservedCollection;

		public MvxBindablePagerAdapter(Context context)
			: this(context, MvxAndroidBindingContextHelpers.Current())
		{
		}

		public MvxBindablePagerAdapter(Context context, IMvxAndroidBindingContext bindingContext)
		{
			Context = context;
			BindingContext = bindingContext;
		}

		protected MvxBindablePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public Context Context { get; private set; }

		protected IMvxAndroidBindingContext BindingContext { get; private set; }

		/// <summary>
		/// Setting this refreshes nothing itself. Only pages instantiated afterwards use the new
		/// template.
		/// </summary>
		public int ItemTemplateId { get; set; }

		public IEnumerable ItemsSource
		{
			get { return m_ItemsSource; }
			set { SetItemsSource(value); }
		}

		public override int Count
		{
			get
			{
				if (m_ItemsSource == null) return 0;
				// An ICollection reports its count directly. Any other sequence is walked on each
				// call.
				if (m_ItemsSource is ICollection collection) return collection.Count;
				int count = 0;
				foreach (object item in m_ItemsSource) count++;
				return count;
			}
		}

		public virtual object GetRawItem(int position)
		{
			if (m_ItemsSource == null || position < 0) return null;
			// An IList is indexed directly. Any other sequence is walked until the position is
			// reached. Out of range gives null.
			if (m_ItemsSource is IList list) return position < list.Count ? list[position] : null;
			int index = 0;
			foreach (object item in m_ItemsSource)
			{
				if (index++ == position) return item;
			}
			return null;
		}

		public virtual int GetPosition(object item)
		{
			if (m_ItemsSource == null) return -1;
			int index = 0;
			foreach (object candidate in m_ItemsSource)
			{
				// Uses Equals and returns the first match, or -1 when there is no match or no
				// source.
				if (Equals(candidate, item)) return index;
				index++;
			}
			return -1;
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			// A position past the end gives a null item, and the page is still created with a null
			// data context.
			View view = GetBindableView(GetRawItem(position), container, ItemTemplateId);
			// The returned view is the page key that DestroyItem removes and IsViewFromObject
			// compares.
			if (view != null) container?.AddView(view);
			return view;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			if (objectValue is View view) container?.RemoveView(view);
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
		{
			return ReferenceEquals(view, objectValue);
		}

		public override int GetItemPosition(Java.Lang.Object objectValue)
		{
			// Pages are rebuilt after every change, since an item may have moved or gone.
			return PositionNone;
		}

		/// <summary>
		/// Virtual, so a subclass can build a different page view for an item.
		/// </summary>
		protected virtual View GetBindableView(object dataContext, ViewGroup parent, int templateId)
		{
			return new MvxBindableItemView(Context, BindingContext, dataContext, templateId);
		}

		protected virtual void SetItemsSource(IEnumerable value)
		{
			// The same instance is ignored, so replacing it with itself does not refresh the
			// pages.
			if (ReferenceEquals(m_ItemsSource, value)) return;
			if (m_ObservedCollection != null)
			{
				m_ObservedCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
				m_ObservedCollection = null;
			}
			m_ItemsSource = value;
			m_ObservedCollection = value as INotifyCollectionChanged;
			if (m_ObservedCollection != null)
			{
				m_ObservedCollection.CollectionChanged += OnItemsSourceCollectionChanged;
			}
			NotifyDataSetChanged();
		}

		private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			NotifyDataSetChanged();
		}
	}
}
