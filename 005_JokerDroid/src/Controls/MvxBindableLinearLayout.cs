/*
 * Shows a bound collection as a plain stack of children, one MvxBindableItemView per item, without
 * recycling. Assigning ItemsSource, changing ItemTemplateId, or a change event from an observable
 * source runs Rebuild. Rebuild drops every child and creates the children again in source order.
 * m_ItemViews mirrors the children, so a tapped child maps back by index to its item for
 * ItemClick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.Attributes;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Joker.Droid.Controls
{
	/// <summary>
	/// A linear layout that shows one child per item of ItemsSource, inflated from ItemTemplateId
	/// with the item as its data context, rebuilt when the collection changes; a tap on a child runs
	/// ItemClick with its item.
	/// </summary>
	[Register("joker.droid.controls.MvxBindableLinearLayout")]
	public class MvxBindableLinearLayout : LinearLayout
	{
		/// <summary>
		/// Same order as the children and as ItemsSource at the last rebuild. PerformItemClick
		/// indexes into it.
		/// </summary>
		private readonly List<MvxBindableItemView> m_ItemViews = new List<MvxBindableItemView>();
		private IEnumerable m_ItemsSource;
		/// <summary>
		/// Kept so the handler can be removed from the old source when a new one is assigned.
		/// </summary>
		private INotifyCollectionChanged m_ObservedCollection;
		private int m_ItemTemplateId;

		public MvxBindableLinearLayout(Context context, IAttributeSet attrs)
			: this(context, attrs, MvxAndroidBindingContextHelpers.Current())
		{
		}

		public MvxBindableLinearLayout(Context context, IAttributeSet attrs, IMvxAndroidBindingContext bindingContext)
			: base(context, attrs)
		{
			BindingContext = bindingContext;
			// Without attributes the template stays 0, and each item view then inflates nothing.
			if (attrs != null) m_ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
		}

		protected MvxBindableLinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		protected IMvxAndroidBindingContext BindingContext { get; private set; }

		public IReadOnlyList<MvxBindableItemView> ItemViews
		{
			get { return m_ItemViews; }
		}

		public ICommand ItemClick { get; set; }

		public int ItemTemplateId
		{
			get { return m_ItemTemplateId; }
			set
			{
				// Rebuilds only on a real change, because every rebuild recreates all children.
				if (m_ItemTemplateId == value) return;
				m_ItemTemplateId = value;
				Rebuild();
			}
		}

		/// <summary>
		/// MvvmCross sets this to null when the binding is cleared, which unsubscribes from the
		/// collection and empties the layout.
		/// </summary>
		[MvxSetToNullAfterBinding]
		public IEnumerable ItemsSource
		{
			get { return m_ItemsSource; }
			set
			{
				// Assigning the same instance again does nothing. A collection that is not
				// observable is therefore only shown as it was when first assigned.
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
				Rebuild();
			}
		}

		/// <summary>
		/// Runs ItemClick with the item of the child at the position; returns whether it ran.
		/// </summary>
		public bool PerformItemClick(int position)
		{
			// Also rejects -1, which OnItemViewClick passes for a sender that is not in the list.
			if (position < 0 || position >= m_ItemViews.Count) return false;
			object item = m_ItemViews[position].DataContext;
			ICommand command = ItemClick;
			if (command == null || !command.CanExecute(item)) return false;
			command.Execute(item);
			return true;
		}

		protected virtual MvxBindableItemView CreateItemView(object item)
		{
			return new MvxBindableItemView(Context, BindingContext, item, m_ItemTemplateId);
		}

		private void Rebuild()
		{
			// Handlers are detached before the old views are dropped, so a discarded view no
			// longer triggers ItemClick.
			foreach (MvxBindableItemView view in m_ItemViews) view.Click -= OnItemViewClick;
			m_ItemViews.Clear();
			RemoveAllViews();
			if (m_ItemsSource == null) return;
			foreach (object item in m_ItemsSource)
			{
				// Virtual, so a subclass can supply its own item view.
				MvxBindableItemView view = CreateItemView(item);
				view.Click += OnItemViewClick;
				m_ItemViews.Add(view);
				AddView(view);
			}
		}

		private void OnItemViewClick(object sender, EventArgs e)
		{
			PerformItemClick(m_ItemViews.IndexOf(sender as MvxBindableItemView));
		}

		private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Any change, even a single added item, rebuilds every child.
			Rebuild();
		}
	}
}
