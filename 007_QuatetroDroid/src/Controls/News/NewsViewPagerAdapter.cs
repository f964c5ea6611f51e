/*
 * A bindable pager adapter whose only addition is a public weak reference to its NewsViewPager.
 * That reference is filled in by the pager's context-and-attributes constructor.
 */
using Android.Content;
using Android.Views;
using Joker.Droid.Controls;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using System;

namespace Quatetro.Droid.Controls.News
{
    public class NewsViewPagerAdapter : MvxBindablePagerAdapter
    {
        public WeakReference<NewsViewPager> ViewPager;

        public NewsViewPagerAdapter(Context context) : base(context) { }
        public NewsViewPagerAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext) { }
    }
}
