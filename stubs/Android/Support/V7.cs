// Stand-in for Xamarin.Android.Support.v7 (AppCompat, RecyclerView, CardView): plain signatures so the app runs; the host is not rebuilt.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.App
{
    public abstract class ActionBar : Java.Lang.Object { public abstract void SetDisplayHomeAsUpEnabled(bool showHomeAsUp); }

    public class AppCompatActivity : V4.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual ActionBar SupportActionBar { get; private set; }
        public virtual void SetSupportActionBar(Widget.Toolbar toolbar) { SupportActionBar = new ToolbarActionBar(); }
        /// <summary>
        /// Ignores its argument; the library shows or hides the up arrow.
        /// </summary>
        private sealed class ToolbarActionBar : ActionBar { public override void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { } }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup { public Toolbar(Context context) : base(context) { } }

    public class CardView : global::Android.Widget.FrameLayout { public CardView(Context context) : base(context) { } }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
        public virtual int FindFirstCompletelyVisibleItemPosition() => 0;
        public virtual int FindFirstVisibleItemPosition() => 0;
    }

    public class RecyclerView : ViewGroup
    {
        public const int ScrollStateIdle = 0;
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// The setters here store nothing, so both getters always give null; the library returns
        /// what was set.
        /// </summary>
        public virtual Adapter GetAdapter() => null;
        public virtual void SetAdapter(Adapter adapter) { }
        public virtual void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) { }
        public virtual LayoutManager GetLayoutManager() => null;
        public virtual void SetLayoutManager(LayoutManager layout) { }
        public virtual int GetChildAdapterPosition(View child) => -1;
        public virtual ViewHolder GetChildViewHolder(View child) => null;
        public virtual void OnScrollStateChanged(int state) { }
        public virtual void OnScrolled(int dx, int dy) { }
        public virtual void SmoothScrollToPosition(int position) { }

        public abstract class Adapter : Java.Lang.Object
        {
            public Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public abstract int ItemCount { get; }
            public virtual int GetItemViewType(int position) => 0;
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            /// <summary>
            /// Does nothing; the library rebinds the visible items.
            /// </summary>
            public void NotifyDataSetChanged() { }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            public virtual int ChildCount => 0;
            public virtual int ItemCount => 0;
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            /// <summary>
            /// Always null; the library holds the view the holder was made with.
            /// </summary>
            public View ItemView => null;
            public int ItemViewType => 0;
        }
    }
}
