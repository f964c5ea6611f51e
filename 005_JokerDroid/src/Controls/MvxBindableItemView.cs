using System;

using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MvvmCross.Base;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Joker.Droid.Controls
{
	/// <summary>
	/// The view that holds one bound item: it keeps the item as its data context and carries the
	/// item template inflated through the binding context.
	/// </summary>
	[Register("joker.droid.controls.MvxBindableItemView")]
	public class MvxBindableItemView : FrameLayout, IMvxDataConsumer
	{
		private object m_DataContext;

		public MvxBindableItemView(Context context, IMvxAndroidBindingContext bindingContext, object dataContext, int templateId)
			: base(context)
		{
			TemplateId = templateId;
			BindingContext = bindingContext;
			if (bindingContext != null && templateId != 0)
			{
				Content = bindingContext.BindingInflate(templateId, this);
			}
			DataContext = dataContext;
		}

		protected MvxBindableItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int TemplateId { get; private set; }

		public View Content { get; private set; }

		public IMvxAndroidBindingContext BindingContext { get; private set; }

		public object DataContext
		{
			get { return m_DataContext; }
			set
			{
				m_DataContext = value;
				if (Content is IMvxDataConsumer consumer) consumer.DataContext = value;
			}
		}
	}
}
