/*
 * ViewPager whose bindable properties pass through to its MvxBindablePagerAdapter. The constructor
 * reads the item template from the layout attributes before attaching the adapter. Replacing the
 * adapter carries the template and items over.
 */
using System;
using System.Collections;
using System.Windows.Input;

using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;

using MvvmCross.Binding.Attributes;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Joker.Droid.Controls
{
	/// <summary>
	/// A view pager bound to ItemsSource through its MvxBindablePagerAdapter; the item template
	/// comes from the layout's MvxItemTemplate attribute.
	/// </summary>
	[Register("joker.droid.controls.MvxBindableViewPager")]
	public class MvxBindableViewPager : ViewPager
	{
		public MvxBindableViewPager(Context context, IAttributeSet attrs)
			: this(context, attrs, new MvxBindablePagerAdapter(context))
		{
		}

		public MvxBindableViewPager(Context context, IAttributeSet attrs, MvxBindablePagerAdapter adapter)
			: base(context, attrs)
		{
			if (adapter != null && attrs != null)
			{
				adapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
			}
			// Sets the base property directly, skipping the copying setter below.
			base.Adapter = adapter;
		}

		protected MvxBindableViewPager(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Hides the base Adapter. An adapter of another type reads as null here.
		/// </summary>
		public new MvxBindablePagerAdapter Adapter
		{
			get { return base.Adapter as MvxBindablePagerAdapter; }
			set
			{
				MvxBindablePagerAdapter existing = Adapter;
				if (existing == value) return;
				// The bound items and template move to the new adapter.
				if (existing != null && value != null)
				{
					value.ItemTemplateId = existing.ItemTemplateId;
					// The template is copied first, so the pages the new source triggers are built
					// with it.
					value.ItemsSource = existing.ItemsSource;
				}
				base.Adapter = value;
			}
		}

		[MvxSetToNullAfterBinding]
		public IEnumerable ItemsSource
		{
			get { return Adapter?.ItemsSource; }
			set
			{
				// Without an adapter the value is dropped, and the getter then reads null.
				if (Adapter != null) Adapter.ItemsSource = value;
			}
		}

		public int ItemTemplateId
		{
			// Reads 0 when there is no adapter.
			get { return Adapter?.ItemTemplateId ?? 0; }
			set
			{
				if (Adapter != null) Adapter.ItemTemplateId = value;
			}
		}
	}
}
