// Stand-in for Xamarin.Android.Support.v4 (Android.Support.V4.*): plain signatures so the app compiles; the host is not rebuilt.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentActivity : global::Android.App.Activity
    {
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual FragmentManager SupportFragmentManager => null;
    }

    public abstract class FragmentManager : Java.Lang.Object { }

    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public FragmentActivity Activity => null;
        public Bundle Arguments { get; set; }
        public bool HasOptionsMenu { get; set; }
        public Resources Resources => null;
        public string Tag => null;
        public FragmentManager FragmentManager => null;
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroy() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
    }

    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public global::Android.App.Dialog Dialog => null;
        public virtual global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => null;
        public virtual void Show(FragmentManager manager, string tag) { }
        public virtual void Dismiss() { }
    }

    public class ActivityCompat : Content.ContextCompat { public static void RequestPermissions(global::Android.App.Activity activity, string[] permissions, int requestCode) { } }

    public sealed class TaskStackBuilder : Java.Lang.Object
    {
        public static TaskStackBuilder Create(Context context) => null;
        public TaskStackBuilder AddNextIntent(Intent nextIntent) => this;
        public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) => this;
        public global::Android.App.PendingIntent GetPendingIntent(int requestCode, int flags) => null;
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object { public static global::Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => default; }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public class DrawableCompat : Java.Lang.Object
    {
        public static global::Android.Graphics.Drawables.Drawable Wrap(global::Android.Graphics.Drawables.Drawable drawable) => drawable;
        public static void SetTintList(global::Android.Graphics.Drawables.Drawable drawable, ColorStateList tint) { }
    }
}

namespace Android.Support.V4.View
{
    public class ViewCompat : Java.Lang.Object { public static void SetNestedScrollingEnabled(global::Android.Views.View view, bool enabled) { } }

    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual PagerAdapter Adapter { get; set; }
        public virtual int CurrentItem { get; set; }
        public void SetCurrentItem(int item, bool smoothScroll) { }
        public virtual void AddOnPageChangeListener(IOnPageChangeListener listener) { }
        public virtual void RemoveOnPageChangeListener(IOnPageChangeListener listener) { }
        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageScrollStateChanged(int state);
            void OnPageSelected(int position);
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public const int PositionNone = -2;
        public const int PositionUnchanged = -1;
        public abstract int Count { get; }
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue) { }
        public virtual bool IsViewFromObject(global::Android.Views.View view, Java.Lang.Object objectValue) => false;
        public virtual int GetItemPosition(Java.Lang.Object objectValue) => PositionUnchanged;
        public virtual void NotifyDataSetChanged() { }
    }
}

namespace Android.Support.V4.Widget
{
    public class NestedScrollView : global::Android.Widget.FrameLayout
    {
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool Refreshing { get; set; }
        public event EventHandler Refresh;
    }
}
