/*
 * A RecyclerView for news details that builds its own adapter with no header or footer. On Init it
 * installs NewsDetailsItemTemplateSelector to map each item to its layout. The constructor taking
 * a Java handle lets the Android runtime wrap an existing native instance.
 */
using Android.Content;
using Android.Util;
using Quatetro.Droid.Controls.News;
using Quatetro.Droid.Controls.Recycler;
using Quatetro.Droid.Views.News;
using Android.Runtime;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;

namespace Quatetro.Droid.Controls.NewsDetails
{
    [Register("quatetro.droid.controls.newsdetails.NewsDetailsRecyclerView")]
    internal class NewsDetailsRecyclerView : HeaderFooterRecyclerView<NewsDetailsView>
    {
        public NewsDetailsRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public NewsDetailsRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle, new NewsDetailsRecyclerAdapter()) { }
        public NewsDetailsRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #region public methods
        public override void Init()
        {
            base.Init();
            ItemTemplateSelector = new NewsDetailsItemTemplateSelector();
        }
        #endregion
    }
}
