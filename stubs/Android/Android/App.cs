// Stand-in for Xamarin.Android (Mono.Android) Android.App: plain signatures so the app compiles; the host is not rebuilt.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }
    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
    [Flags] public enum PendingIntentFlags { OneShot = 1073741824, UpdateCurrent = 134217728 }
    [Flags] public enum NotificationDefaults { All = -1 }
    public enum ProgressDialogStyle { Spinner = 0 }
    public enum DownloadVisibility { VisibleNotifyCompleted = 1 }

    public class Activity : ContextThemeWrapper
    {
        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Application Application => (Application)Application.Context;
        public Window Window => null;
        public virtual IWindowManager WindowManager => null;
        public virtual LayoutInflater LayoutInflater => null;
        public FragmentManager FragmentManager => null;
        public string Title { get; set; }
        public T FindViewById<T>(int id) where T : View => null;
        public virtual View FindViewById(int id) => null;
        public void RunOnUiThread(Action action) { }
        public virtual void StartActivityForResult(Intent intent, int requestCode) { }
        public Database.ICursor ManagedQuery(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
        public virtual void SetContentView(int layoutResID) { }
        public virtual void SetContentView(View view) { }
        public virtual void Finish() { }
        public virtual Intent Intent { get; set; }
        public void SetResult([GeneratedEnum] Result resultCode) { }
        public void SetResult([GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void InvalidateOptionsMenu() { }
        public virtual void OnBackPressed() { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }
        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            if (((Plugin.CurrentActivity.CrossCurrentActivity)Plugin.CurrentActivity.CrossCurrentActivity.Current).Initialized)
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;
        }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
    }

    public class Application : ContextWrapper
    {
        public Application() { Context = this; }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Context = this; }
        public static Context Context { get; private set; }
        public virtual void OnCreate() { }
    }

    public class Service : ContextWrapper
    {
        public Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Application Application => (Application)Application.Context;
        public virtual IBinder OnBind(Intent intent) => null;
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.NotSticky;
        public void StopSelf() { }
    }

    public abstract class IntentService : Service
    {
        public IntentService() { }
        public IntentService(string name) { }
        protected IntentService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected abstract void OnHandleIntent(Intent intent);
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Window Window => null;
        public bool IsShowing => false;
        public virtual void Show() { }
        public virtual void Dismiss() { }
        public virtual void Cancel() { }
        public void SetCancelable(bool flag) { }
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void SetTitle(string title) { }
    }

    public class AlertDialog : Dialog
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public AlertDialog Create() => new AlertDialog();
            public Builder SetIcon(int iconId) => this;
            public Builder SetTitle(string title) => this;
            public Builder SetMessage(string message) => this;
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => this;
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => this;
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => this;
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetSingleChoiceItems(Widget.IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler) => this;
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) { }
        public void SetProgressStyle(ProgressDialogStyle style) { }
        public void SetMessage(string message) { }
    }

    public class FragmentManager : Java.Lang.Object { public Fragment FindFragmentById(int id) => null; }

    public class Fragment : Java.Lang.Object { }

    public sealed class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => null;
    }

    public class Notification : Java.Lang.Object
    {
        public abstract class Style : Java.Lang.Object { }
        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string cs) => this;
        }
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Notification Build() => null;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Builder SetDeleteIntent(PendingIntent intent) => this;
            public Builder SetContentText(string text) => this;
            public Builder SetContentTitle(string title) => this;
            public Builder SetDefaults([GeneratedEnum] NotificationDefaults defaults) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetStyle(Style style) => this;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification) { }
        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications() => null;
    }

    public class DownloadManager : Java.Lang.Object
    {
        public long Enqueue(Request request) => 0;
        public class Request : Java.Lang.Object
        {
            public Request(Net.Uri uri) { }
            public void AllowScanningByMediaScanner() { }
            public Request SetDestinationInExternalPublicDir(string dirType, string subPath) => this;
            public Request SetNotificationVisibility([GeneratedEnum] DownloadVisibility visibility) => this;
        }
    }

    // What the system uses to create an activity; the host calls it for the launcher. An activity
    // the app starts (another app's, such as the browser, or its own) is handed to whoever listens.
    public class Instrumentation : Java.Lang.Object
    {
        public static event Action<Content.Intent> ActivityStarted;
        internal static void OnActivityStarted(Content.Intent intent) => ActivityStarted?.Invoke(intent);
        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { public bool LargeHeap { get; set; } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { public bool Exported { get; set; } public string Permission { get; set; } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute { public IntentFilterAttribute(string[] actions) { } }
}
