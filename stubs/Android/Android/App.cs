// Stand-in for Xamarin.Android (Mono.Android) Android.App: a plain host that lets the app's code run (activities in one task on one main thread with their lifecycle, started services, dialogs and notifications written to standard output); the host is not rebuilt.
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Activities, services, dialogs and notifications run without a device. A static back stack in
    /// Instrumentation drives each activity's lifecycle calls under one lock that stands for the
    /// main thread. Dialogs and notifications are written to standard output, and started services
    /// keep one instance per class in a static table. Many builder and setter calls return without
    /// keeping what they are given.
    /// </summary>
    public enum Result { Canceled = 0, Ok = -1 }
    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
    [Flags] public enum PendingIntentFlags { OneShot = 1073741824, UpdateCurrent = 134217728 }
    [Flags] public enum NotificationDefaults { All = -1 }
    public enum ProgressDialogStyle { Spinner = 0 }
    public enum DownloadVisibility { VisibleNotifyCompleted = 1 }

    public class Activity : ContextThemeWrapper
    {
        private Window m_Window;
        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Application Application => (Application)Application.Context;
        public Window Window => m_Window ?? (m_Window = new Window(this));
        /// <summary>
        /// Always null in this stub, where Android gives the activity's window manager.
        /// </summary>
        public virtual IWindowManager WindowManager => null;
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        private FragmentManager m_FragmentManager;
        public FragmentManager FragmentManager => m_FragmentManager ?? (m_FragmentManager = new FragmentManager());
        public string Title { get; set; }
        public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);
        public virtual View FindViewById(int id) => Window.FindViewById(id);
        /// <summary>
        /// Runs the action at once on the caller's thread, under the main-thread lock; Android
        /// posts it to the UI thread unless it is called there.
        /// </summary>
        public void RunOnUiThread(Action action) => new Instrumentation().RunOnMainSync(action);
        // The device opens what the intent asks for; its answer comes back through
        // Instrumentation.DeliverResult.
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            // Only one request waits at a time, so a second call before the answer replaces the
            // first and the earlier activity never gets its result; Android delivers each one.
            Instrumentation.AwaitResult(this, requestCode);
            Instrumentation.OnActivityStarted(intent);
        }
        /// <summary>
        /// Always null here, where Android returns a cursor over the query.
        /// </summary>
        public Database.ICursor ManagedQuery(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
        public virtual void SetContentView(int layoutResID)
        {
            var content = (ViewGroup)Window.DecorView;
            content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, content, true);
        }
        public virtual void SetContentView(View view)
        {
            var content = (ViewGroup)Window.DecorView;
            content.RemoveAllViews();
            content.AddView(view);
        }
        public virtual void Finish() => Instrumentation.Finish(this);
        public virtual Intent Intent { get; set; } = new Intent();
        /// <summary>
        /// Both overloads drop the result, so the activity that started this one never receives it,
        /// unlike Android.
        /// </summary>
        public void SetResult([GeneratedEnum] Result resultCode) { }
        public void SetResult([GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void InvalidateOptionsMenu() { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }

        internal bool IsStarted { get; private set; }
        internal bool IsResumed { get; private set; }
        internal virtual void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        internal virtual void PerformStart() { IsStarted = true; OnStart(); }
        internal virtual void PerformResume()
        {
            IsResumed = true;
            BecomeCurrent();
            OnResume();
        }
        internal virtual void PerformPause() { IsResumed = false; OnPause(); }
        internal virtual void PerformStop() { IsStarted = false; OnStop(); }
        internal virtual void PerformDestroy() => OnDestroy();
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        // The options menu as the activity (and its fragments) create it now.
        internal virtual OptionsMenu CreateOptionsMenu()
        {
            var menu = new OptionsMenu();
            OnCreateOptionsMenu(menu);
            return menu;
        }
        internal virtual bool PerformOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);

        protected virtual void OnCreate(Bundle savedInstanceState) => BecomeCurrent();

        // The activity created or resumed last is the current one, once the app set the plug-in up.
        private void BecomeCurrent()
        {
            if (((Plugin.CurrentActivity.CrossCurrentActivity)Plugin.CurrentActivity.CrossCurrentActivity.Current).Initialized)
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;
        }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
    }

    public class Application : ContextWrapper
    {
        public Application() { Begin(); }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Begin(); }
        // The application becomes the context, and the device gives it its files folder, as a phone
        // does; .NET names that folder Personal (= MyDocuments), here ~/Documents under HOME.
        private void Begin()
        {
            Context = this;
            System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.DoNotVerify));
        }
        public static Context Context { get; private set; }
        public virtual void OnCreate() { }
    }

    // A started service runs until it stops itself: one instance of each class, which gets each
    // start command, as on Android.
    public class Service : ContextWrapper
    {
        private static readonly System.Collections.Generic.Dictionary<Type, Service> s_Running = new System.Collections.Generic.Dictionary<Type, Service>();
        private static int s_StartId;
        public Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Application Application => (Application)Application.Context;
        public virtual IBinder OnBind(Intent intent) => null;
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.NotSticky;
        public void StopSelf()
        {
            lock (s_Running)
                if (!s_Running.TryGetValue(GetType(), out var running) || running != this || !s_Running.Remove(GetType()))
                    return;
            OnDestroy();
        }

        /// <summary>
        /// The service is created and its OnStartCommand runs synchronously on the caller's thread,
        /// with flags always 0. Android returns from StartService first and calls the service later
        /// on the main thread.
        /// </summary>
        internal static void Start(Intent intent)
        {
            Service service;
            var created = false;
            lock (s_Running)
            {
                if (!s_Running.TryGetValue(intent.Component, out service))
                {
                    service = (Service)Activator.CreateInstance(intent.Component, true);
                    s_Running[intent.Component] = service;
                    created = true;
                }
            }
            if (created)
                service.OnCreate();
            service.OnStartCommand(intent, 0, System.Threading.Interlocked.Increment(ref s_StartId));
        }
    }

    // Handles each intent on a worker thread, then stops.
    public abstract class IntentService : Service
    {
        public IntentService() { }
        /// <summary>
        /// The name is ignored; on Android it names the worker thread.
        /// </summary>
        public IntentService(string name) { }
        protected IntentService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected abstract void OnHandleIntent(Intent intent);
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            // Each intent gets its own Task.Run, so several can run at once, and the first to end
            // calls StopSelf while others still work. Android's IntentService handles intents one
            // by one on a single worker thread and stops only after the last.
            System.Threading.Tasks.Task.Run(() =>
            {
                try { OnHandleIntent(intent); }
                catch (System.Exception e) { Console.Error.WriteLine("[service] " + GetType().Name + " failed: " + e); }
                StopSelf();
            });
            return StartCommandResult.NotSticky;
        }
    }

    // A dialog on screen is written as a line on standard output, with its numbered choices; the
    // newest one on screen is the one a tap reaches (Instrumentation.Choose).
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private static readonly System.Collections.Generic.List<Dialog> s_Showing = new System.Collections.Generic.List<Dialog>();
        private Window m_Window;
        public Window Window => m_Window ?? (m_Window = new Window(Application.Context));
        public bool IsShowing { get; private set; }
        internal string Title { get; set; }
        internal string Message { get; set; }
        internal virtual string[] Choices => new string[0];
        internal static Dialog Top { get { lock (s_Showing) return s_Showing.LastOrDefault(); } }
        public virtual void Show()
        {
            IsShowing = true;
            lock (s_Showing) s_Showing.Add(this);
            Console.WriteLine("[Dialog] " + Title + ": " + Message + string.Concat(Choices.Select((c, i) => " [" + i + "] " + c)));
        }
        public virtual void Dismiss()
        {
            IsShowing = false;
            lock (s_Showing) s_Showing.Remove(this);
        }
        public virtual void Cancel() => Dismiss();
        /// <summary>
        /// Both setters are ignored here, unlike Android, which keeps the flag.
        /// </summary>
        public void SetCancelable(bool flag) { }
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void SetTitle(string title) => Title = title;
        internal virtual void Choose(int which) { }
    }

    // Its choices are the items of its list, or else its buttons (positive, negative, neutral).
    public class AlertDialog : Dialog
    {
        private readonly System.Collections.Generic.List<(string Text, Action<int> Click)> m_Choices = new System.Collections.Generic.List<(string, Action<int>)>();
        private bool m_Items;
        private IDialogInterfaceOnCancelListener m_OnCancel;
        internal override string[] Choices => m_Choices.Select(c => c.Text).ToArray();
        internal override void Choose(int which)
        {
            m_Choices[which].Click(which);
            if (!m_Items)
                Dismiss();
        }
        public override void Cancel()
        {
            m_OnCancel?.OnCancel(this);
            base.Cancel();
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog m_Dialog = new AlertDialog();
            private readonly System.Collections.Generic.List<(string, Action<int>)> m_Buttons = new System.Collections.Generic.List<(string, Action<int>)>();
            public Builder(Context context) { }
            public AlertDialog Create()
            {
                if (!m_Dialog.m_Items)
                    m_Dialog.m_Choices.AddRange(m_Buttons);
                return m_Dialog;
            }
            public Builder SetIcon(int iconId) => this;
            public Builder SetTitle(string title) { m_Dialog.Title = title; return this; }
            public Builder SetMessage(string message) { m_Dialog.Message = message; return this; }
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(text, DialogButtonType.Positive, w => listener?.OnClick(m_Dialog, w));
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, DialogButtonType.Positive, w => handler?.Invoke(m_Dialog, new DialogClickEventArgs(w)));
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(text, DialogButtonType.Negative, w => listener?.OnClick(m_Dialog, w));
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, DialogButtonType.Negative, w => handler?.Invoke(m_Dialog, new DialogClickEventArgs(w)));
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => Button(text, DialogButtonType.Neutral, w => listener?.OnClick(m_Dialog, w));
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { m_Dialog.m_OnCancel = listener; return this; }
            /// <summary>
            /// checkedItem is ignored, so no row starts checked, unlike Android.
            /// </summary>
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                m_Dialog.m_Items = true;
                m_Dialog.m_Choices.AddRange(items.Select(item => (item, (Action<int>)(w => handler?.Invoke(m_Dialog, new DialogClickEventArgs(w))))));
                return this;
            }
            // The rows the adapter makes, each named by its first text.
            public Builder SetSingleChoiceItems(Widget.IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                var rows = adapter as Widget.BaseAdapter;
                return SetSingleChoiceItems(Enumerable.Range(0, rows?.Count ?? 0).Select(i => FirstText(rows.GetView(i, null, null))).ToArray(), checkedItem, handler);
            }

            private static string FirstText(View view)
            {
                if (view is Widget.TextView text)
                    return text.Text;
                var group = view as ViewGroup;
                return Enumerable.Range(0, group?.ChildCount ?? 0).Select(i => FirstText(group.GetChildAt(i))).FirstOrDefault(t => t != null);
            }

            // A button without text is not shown.
            private Builder Button(string text, DialogButtonType type, Action<int> click)
            {
                if (!string.IsNullOrEmpty(text))
                    m_Buttons.Add((text, w => click((int)type)));
                return this;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) { }
        public void SetProgressStyle(ProgressDialogStyle style) { }
        public void SetMessage(string message) => Message = message;
    }

    // The fragments that an activity's layout names in <fragment> elements, by id.
    public class FragmentManager : Java.Lang.Object
    {
        private readonly System.Collections.Generic.Dictionary<int, Fragment> m_Fragments = new System.Collections.Generic.Dictionary<int, Fragment>();
        public Fragment FindFragmentById(int id) => m_Fragments.TryGetValue(id, out var fragment) ? fragment : null;
        internal void Add(int id, Fragment fragment) => m_Fragments[id] = fragment;
    }

    public class Fragment : Java.Lang.Object { }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal PendingIntent(Intent intent) { Intent = intent; }
        internal Intent Intent { get; }
        /// <summary>
        /// requestCode and flags are ignored, so pending intents are never matched or updated as on
        /// Android.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent(intent);
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; private set; }
        public string Text { get; private set; }
        public abstract class Style : Java.Lang.Object { }
        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string cs) => this;
        }
        public class Builder : Java.Lang.Object
        {
            private readonly Notification m_Notification = new Notification();
            public Builder(Context context) { }
            public Notification Build() => m_Notification;
            /// <summary>
            /// These setters keep nothing; only the title and text reach the notification.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Builder SetDeleteIntent(PendingIntent intent) => this;
            public Builder SetContentText(string text) { m_Notification.Text = text; return this; }
            public Builder SetContentTitle(string title) { m_Notification.Title = title; return this; }
            public Builder SetDefaults([GeneratedEnum] NotificationDefaults defaults) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetStyle(Style style) => this;
        }
    }

    // A notification the app posts is written as a line on standard output, as the toasts are.
    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>
        /// The id is ignored, so posting the same id twice prints two lines, while Android replaces
        /// the earlier notification.
        /// </summary>
        public void Notify(int id, Notification notification) => Console.WriteLine("[Notification] " + notification.Title + ": " + notification.Text);
        /// <summary>
        /// Null in this stub; Android gives an array, which is empty when nothing is posted.
        /// </summary>
        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications() => null;
    }

    public class DownloadManager : Java.Lang.Object
    {
        /// <summary>
        /// Nothing is downloaded and the id is always 0, unlike Android.
        /// </summary>
        public long Enqueue(Request request) => 0;
        public class Request : Java.Lang.Object
        {
            public Request(Net.Uri uri) { }
            public void AllowScanningByMediaScanner() { }
            public Request SetDestinationInExternalPublicDir(string dirType, string subPath) => this;
            public Request SetNotificationVisibility([GeneratedEnum] DownloadVisibility visibility) => this;
        }
    }

    // What the system uses to run the app's activities: one task whose back stack holds them, the
    // one on top last. The host launches the launcher through it, the MvvmCross presenter each
    // activity it shows. An activity the app starts by intent (another app's, such as the
    // browser) is handed to whoever listens.
    public class Instrumentation : Java.Lang.Object
    {
        private static readonly System.Collections.Generic.List<Activity> s_Task = new System.Collections.Generic.List<Activity>();
        // The app's main thread: what runs on it runs one thing at a time, on the caller's thread.
        private static readonly object s_MainThread = new object();
        public static event Action<Content.Intent> ActivityStarted;
        internal static void OnActivityStarted(Content.Intent intent) => ActivityStarted?.Invoke(intent);

        public static Activity[] Activities
        {
            get { lock (s_Task) return s_Task.ToArray(); }
        }

        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);

        private static (Activity Activity, int RequestCode)? s_AwaitingResult;
        internal static void AwaitResult(Activity activity, int requestCode) => s_AwaitingResult = (activity, requestCode);

        /// <summary>
        /// The answer of what the app opened for a result (e.g. the file picked in the picker):
        /// the activity that asked gets it with its request code. False when none is waiting.
        /// </summary>
        public bool DeliverResult(Result resultCode, Intent data)
        {
            var awaiting = s_AwaitingResult;
            s_AwaitingResult = null;
            if (awaiting == null)
                return false;
            RunOnMainSync(() => awaiting.Value.Activity.PerformActivityResult(awaiting.Value.RequestCode, resultCode, data));
            return true;
        }

        /// <summary>
        /// The items of the activity's options menu: id and title.
        /// </summary>
        public System.Collections.Generic.IList<(int Id, string Title)> MenuItems(Activity activity)
        {
            System.Collections.Generic.IList<(int, string)> items = null;
            RunOnMainSync(() => items = activity.CreateOptionsMenu().Items.Select(i => (i.ItemId, i.Title)).ToList());
            return items;
        }

        /// <summary>
        /// Selects the item of the activity's options menu, as a tap on it does.
        /// </summary>
        public bool InvokeMenuActionSync(Activity targetActivity, int id, int flag)
        {
            var selected = false;
            RunOnMainSync(() =>
            {
                var item = targetActivity.CreateOptionsMenu().Items.FirstOrDefault(i => i.ItemId == id);
                selected = item != null && targetActivity.PerformOptionsItemSelected(item);
            });
            return selected;
        }

        /// <summary>
        /// A tap on the n-th choice of the dialog on top; false when no dialog is on screen.
        /// </summary>
        public bool Choose(int which)
        {
            var dialog = Dialog.Top;
            if (dialog == null)
                return false;
            RunOnMainSync(() => dialog.Choose(which));
            return true;
        }

        /// <summary>
        /// A C# lock is re-entrant, so a call from inside a runner runs inline; Android throws when
        /// this is called on the main thread.
        /// </summary>
        public void RunOnMainSync(Action runner)
        {
            lock (s_MainThread)
                runner();
        }

        /// <summary>
        /// Only waits for the lock, not for a message queue to go idle as on Android.
        /// </summary>
        public void WaitForIdleSync() => RunOnMainSync(() => { });

        /// <summary>
        /// Starts an activity as the system does: a SingleTask activity already in the task is
        /// finished with those above it; the one on top pauses; the new one is created, started
        /// and resumed; the one below stops, and is finished if it keeps no history.
        /// </summary>
        public virtual void Launch(Activity activity) => RunOnMainSync(() => LaunchOnMain(activity));

        private void LaunchOnMain(Activity activity)
        {
            Activity below;
            // Android keeps the existing SingleTask instance and hands it the new intent. Here
            // that instance is finished too, and the new object takes its place.
            if (Attribute(activity)?.LaunchMode == LaunchMode.SingleTask)
            {
                Activity[] above;
                lock (s_Task)
                {
                    var index = s_Task.FindIndex(a => a.GetType() == activity.GetType());
                    above = index < 0 ? new Activity[0] : s_Task.Skip(index).Reverse().ToArray();
                }
                foreach (var old in above)
                    old.Finish();
            }
            lock (s_Task)
            {
                below = s_Task.LastOrDefault();
                s_Task.Add(activity);
            }
            if (below != null && below.IsResumed)
                below.PerformPause();
            activity.PerformCreate(null);
            lock (s_Task)
                if (!s_Task.Contains(activity))
                    return;
            activity.PerformStart();
            activity.PerformResume();
            if (below == null)
                return;
            lock (s_Task)
                if (!s_Task.Contains(below))
                    return;
            below.PerformStop();
            if (Attribute(below)?.NoHistory == true)
                below.Finish();
        }

        private static ActivityAttribute Attribute(Activity activity)
            => (ActivityAttribute)activity.GetType().GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault();

        // Pauses, stops and destroys the activity; the one below it comes back to the front.
        internal static void Finish(Activity activity) => new Instrumentation().RunOnMainSync(() => FinishOnMain(activity));

        private static void FinishOnMain(Activity activity)
        {
            bool wasTop;
            Activity top;
            lock (s_Task)
            {
                wasTop = s_Task.LastOrDefault() == activity;
                if (!s_Task.Remove(activity))
                    return;
                top = s_Task.LastOrDefault();
            }
            if (activity.IsResumed)
                activity.PerformPause();
            if (activity.IsStarted)
                activity.PerformStop();
            activity.PerformDestroy();
            if (!wasTop || top == null || top.IsResumed)
                return;
            if (!top.IsStarted)
                top.PerformStart();
            top.PerformResume();
        }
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
