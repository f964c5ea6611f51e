using System;
using Android.Content;
using Android.Runtime;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Quatetro.Droid.Controls.SwipeListView
{
    /// <summary>
    /// Adapter of the bound rows of a SwipeMenuListView: one row per item of ItemsSource, inflated
    /// from ItemTemplateId.
    /// </summary>
    public class SwipeMenuAdapter : MvxAdapter
    {
        public SwipeMenuAdapter(Context context) : base(context)
        {
        }

        public SwipeMenuAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
        {
        }

        protected SwipeMenuAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
