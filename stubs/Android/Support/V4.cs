// Stand-in for Xamarin.Android.Support.v4 (Android.Support.V4.*): fragments that follow their activity, dialog fragments, plain helpers; the host is not rebuilt.
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    // An activity that hosts fragments: they follow its lifecycle.
    public class FragmentActivity : global::Android.App.Activity
    {
        private FragmentManager m_Fragments;
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual FragmentManager SupportFragmentManager => m_Fragments ?? (m_Fragments = new FragmentManager(this));
        internal override void PerformStart() { base.PerformStart(); SupportFragmentManager.Dispatch(f => f.OnStart()); }
        internal override void PerformResume() { base.PerformResume(); SupportFragmentManager.Dispatch(f => f.OnResume()); }
        internal override void PerformPause() { SupportFragmentManager.Dispatch(f => f.OnPause()); base.PerformPause(); }
        internal override void PerformStop() { SupportFragmentManager.Dispatch(f => f.OnStop()); base.PerformStop(); }
        internal override void PerformDestroy() { SupportFragmentManager.RemoveAll(); base.PerformDestroy(); }
        internal override OptionsMenu CreateOptionsMenu()
        {
            var menu = base.CreateOptionsMenu();
            SupportFragmentManager.Dispatch(f => { if (f.HasOptionsMenu) f.OnCreateOptionsMenu(menu, new MenuInflater()); });
            return menu;
        }
        internal override bool PerformOptionsItemSelected(IMenuItem item)
            => base.PerformOptionsItemSelected(item) || SupportFragmentManager.Fragments.Any(f => f.HasOptionsMenu && f.OnOptionsItemSelected(item));
    }

    /// <summary>
    /// Keeps the fragments added to its activity. A fragment that is added is created, its view is
    /// created into its container (which must exist, as on Android), and it starts and resumes with
    /// the activity; a fragment that is removed, or whose activity is destroyed, pauses, stops and
    /// is destroyed.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity m_Activity;
        private readonly System.Collections.Generic.List<Fragment> m_Fragments = new System.Collections.Generic.List<Fragment>();
        internal FragmentManager(FragmentActivity activity) { m_Activity = activity; }
        internal FragmentActivity Activity => m_Activity;
        public System.Collections.Generic.IList<Fragment> Fragments { get { lock (m_Fragments) return m_Fragments.ToArray(); } }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal void Replace(int containerViewId, Fragment fragment, string tag)
        {
            foreach (var old in Fragments)
                if (old.ContainerId == containerViewId)
                    Remove(old);
            var container = m_Activity.FindViewById<ViewGroup>(containerViewId)
                            ?? throw new Java.Lang.RuntimeException("No view found for id 0x" + containerViewId.ToString("x") + " for fragment " + fragment.GetType().Name);
            lock (m_Fragments) m_Fragments.Add(fragment);
            fragment.Attach(m_Activity, containerViewId, tag);
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(m_Activity.LayoutInflater, container, null);
            if (fragment.View != null)
            {
                container.AddView(fragment.View);
                fragment.OnViewCreated(fragment.View, null);
            }
            if (m_Activity.IsStarted)
                fragment.OnStart();
            if (m_Activity.IsResumed)
                fragment.OnResume();
        }

        internal void Remove(Fragment fragment)
        {
            lock (m_Fragments)
                if (!m_Fragments.Remove(fragment))
                    return;
            if (m_Activity.IsResumed)
                fragment.OnPause();
            if (m_Activity.IsStarted)
                fragment.OnStop();
            fragment.OnDestroy();
            (fragment.View?.Parent as ViewGroup)?.RemoveView(fragment.View);
        }

        /// <summary>
        /// Only OnDestroy is called and views stay in their containers; the library also destroys
        /// each view and detaches the fragment.
        /// </summary>
        internal void RemoveAll()
        {
            foreach (var fragment in Fragments)
            {
                lock (m_Fragments) m_Fragments.Remove(fragment);
                fragment.OnDestroy();
            }
        }

        internal void Dispatch(Action<Fragment> step)
        {
            foreach (var fragment in Fragments)
                step(fragment);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager m_Manager;
        private readonly System.Collections.Generic.List<Action> m_Steps = new System.Collections.Generic.List<Action>();
        internal FragmentTransaction(FragmentManager manager) { m_Manager = manager; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { m_Steps.Add(() => m_Manager.Replace(containerViewId, fragment, tag)); return this; }
        public FragmentTransaction Remove(Fragment fragment) { m_Steps.Add(() => m_Manager.Remove(fragment)); return this; }
        public int Commit()
        {
            // Runs the steps at once; the library's Commit only schedules them.
            new global::Android.App.Instrumentation().RunOnMainSync(() => m_Steps.ForEach(step => step()));
            return 0;
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public FragmentActivity Activity { get; private set; }
        public Bundle Arguments { get; set; }
        public bool HasOptionsMenu { get; set; }
        /// <summary>
        /// Null before the fragment is attached; the library throws there instead.
        /// </summary>
        public Resources Resources => Activity?.Resources;
        public string Tag { get; private set; }
        public FragmentManager FragmentManager => Activity?.SupportFragmentManager;
        public global::Android.Views.View View { get; internal set; }
        internal int ContainerId { get; private set; }
        internal void Attach(FragmentActivity activity, int containerId, string tag)
        {
            Activity = activity;
            ContainerId = containerId;
            Tag = tag;
        }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroy() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
    }

    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public global::Android.App.Dialog Dialog { get; private set; }
        /// <summary>
        /// Null by default, so Show shows nothing without an override; the library's default
        /// creates a dialog.
        /// </summary>
        public virtual global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => null;
        // The fragment joins the manager's activity and shows the dialog it creates.
        public virtual void Show(FragmentManager manager, string tag)
        {
            // The fragment is never added to the manager, so no later lifecycle calls reach it;
            // the library adds it by transaction and shows the dialog when it starts.
            new global::Android.App.Instrumentation().RunOnMainSync(() =>
            {
                Attach(manager.Activity, 0, tag);
                OnCreate(null);
                Dialog = OnCreateDialog(null);
                Dialog?.Show();
            });
        }
        /// <summary>
        /// Only the dialog closes; the library also removes the fragment.
        /// </summary>
        public virtual void Dismiss() => Dialog?.Dismiss();
    }

    /// <summary>
    /// Does nothing; the library asks the user and reports back through the activity.
    /// </summary>
    public class ActivityCompat : Content.ContextCompat { public static void RequestPermissions(global::Android.App.Activity activity, string[] permissions, int requestCode) { } }

    public sealed class TaskStackBuilder : Java.Lang.Object
    {
        private Intent m_Next;
        public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();
        /// <summary>
        /// Keeps only the last intent, and AddParentStack adds nothing; the library builds a stack
        /// of all of them.
        /// </summary>
        public TaskStackBuilder AddNextIntent(Intent nextIntent) { m_Next = nextIntent; return this; }
        public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) => this;
        /// <summary>
        /// Ignores the flags; the library applies them to the pending intent.
        /// </summary>
        public global::Android.App.PendingIntent GetPendingIntent(int requestCode, int flags) => global::Android.App.PendingIntent.GetActivity(null, requestCode, m_Next, 0);
    }
}

namespace Android.Support.V4.Content
{
    /// <summary>
    /// Gives the enum default without checking; the library reports the real state.
    /// </summary>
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
        /// <summary>
        /// Ignored, and page change listeners are never called; the library moves to the page and
        /// notifies them.
        /// </summary>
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
        /// <summary>
        /// Does nothing; the library notifies its observers.
        /// </summary>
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
        /// <summary>
        /// Never raised here; the library raises it when the user pulls to refresh.
        /// </summary>
        public event EventHandler Refresh;
    }
}
