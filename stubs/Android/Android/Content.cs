// Stand-in for Xamarin.Android (Mono.Android) Android.Content(.PM/.Res): plain contexts, intents with their extras, broadcasts to registered receivers and an address book read from ~/contacts.vcf; the host is not rebuilt.
using System;
using Android.Runtime;

namespace Android.Content
{
    /// <summary>
    /// Contexts hand out services, resources and a package manager as plain new objects, and
    /// intents keep their extras in a bundle. Broadcasts go straight to receivers in one static
    /// list. Contact queries read e-mail and phone values from a vCard file in the home folder.
    /// </summary>
    [Flags] public enum ActivityFlags { NewTask = 268435456, ClearTop = 67108864 }
    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }
    public enum TrimMemory { Complete = 80 }

    public abstract class Context : Java.Lang.Object
    {
        public const string DownloadService = "download";
        public const string LocationService = "location";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string SensorService = "sensor";
        public const string TelephonyService = "phone";
        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        // One application per process; the installed package is the application's assembly.
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual ContentResolver ContentResolver => new ContentResolver();
        public virtual PM.PackageManager PackageManager => new PM.AssemblyPackageManager();
        public virtual string PackageName => ApplicationContext?.GetType().Assembly.GetName().Name;
        public virtual Res.Resources Resources => Res.Resources.System;
        public virtual Res.Resources.Theme Theme => new Res.Resources.Theme();
        // The system services the app asks for, as plain objects.
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                // Service names not listed here give null, unlike Android, which has further
                // services such as connectivity.
                case LayoutInflaterService: return Views.LayoutInflater.From(this);
                case NotificationService: return new App.NotificationManager();
                case LocationService: return new Locations.LocationManager();
                case InputMethodService: return new Views.InputMethods.InputMethodManager();
                case SensorService: return new Hardware.DeviceSensorManager();
                case TelephonyService: return new Telephony.TelephonyManager();
                case DownloadService: return new App.DownloadManager();
                default: return null;
            }
        }
        public T GetSystemService<T>(string name) where T : Java.Lang.Object => (T)GetSystemService(name);
        /// <summary>
        /// Only raises Instrumentation.ActivityStarted. No activity is created, even one of this
        /// app, unlike Android.
        /// </summary>
        public virtual void StartActivity(Intent intent) => Android.App.Instrumentation.OnActivityStarted(intent);
        public virtual ComponentName StartService(Intent service)
        {
            Android.App.Service.Start(service);
            return new ComponentName();
        }
        // Receivers registered for an action get each broadcast of it.
        private static readonly System.Collections.Generic.List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> s_Receivers = new System.Collections.Generic.List<(BroadcastReceiver, IntentFilter, Context)>();
        public virtual void SendBroadcast(Intent intent)
        {
            (BroadcastReceiver Receiver, IntentFilter Filter, Context Context)[] receivers;
            lock (s_Receivers) receivers = s_Receivers.ToArray();
            foreach (var registered in receivers)
                if (registered.Filter.Action == intent.Action)
                    registered.Receiver.OnReceive(registered.Context, intent);
        }
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (s_Receivers) s_Receivers.Add((receiver, filter, this));
            return null;
        }
        /// <summary>
        /// A receiver that is not registered is ignored here; Android throws for it.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (s_Receivers) s_Receivers.RemoveAll(r => r.Receiver == receiver);
        }
        // No styled attribute has a value: each read gives its default.
        public Res.TypedArray ObtainStyledAttributes(int[] attrs) => new Res.TypedArray();
        public Res.TypedArray ObtainStyledAttributes(int resid, int[] attrs) => new Res.TypedArray();
        public Res.TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs) => new Res.TypedArray();
        public Res.TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new Res.TypedArray();
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public sealed class ComponentName : Java.Lang.Object { }

    // The stand-in device has an app for every intent.

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object { public IntentFilter(string action) { Action = action; } internal string Action { get; } }

    // Answers the address book's e-mail and phone queries from the vCard file contacts.vcf in the
    // user's home (none: an empty address book); other providers have no rows.
    public class ContentResolver : Java.Lang.Object
    {
        public Database.ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var property = uri?.ToString() == Provider.ContactsContract.CommonDataKinds.Email.ContentUri.ToString() ? "EMAIL"
                : uri?.ToString() == Provider.ContactsContract.CommonDataKinds.Phone.ContentUri.ToString() ? "TEL" : null;
            var file = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "contacts.vcf");
            if (property == null || !System.IO.File.Exists(file))
                return new Database.EmptyCursor();
            // Folded lines go on with a space or a tab; a property may have a group ("item1.") and
            // parameters (";TYPE=...") before its value.
            var lines = System.Text.RegularExpressions.Regex.Replace(System.IO.File.ReadAllText(file), "\r?\n[ \t]", "").Split('\n');
            var values = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(
                System.Linq.Enumerable.Where(lines, l => l.IndexOf(':') > 0 && System.Linq.Enumerable.Last(l.Substring(0, l.IndexOf(':')).Split(';')[0].Split('.')).Equals(property, StringComparison.OrdinalIgnoreCase)),
                l => l.Substring(l.IndexOf(':') + 1).Trim()));
            return new Database.EmptyCursor(values);
        }
    }

    /// <summary>
    /// Null here, where Android returns the URI with the id appended.
    /// </summary>
    public static class ContentUris { public static Net.Uri WithAppendedId(Net.Uri contentUri, long id) => null; }

    public class CursorLoader : Java.Lang.Object
    {
        private readonly Context m_Context;
        private readonly Net.Uri m_Uri;
        public CursorLoader(Context context, Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) { m_Context = context; m_Uri = uri; }
        /// <summary>
        /// Projection, selection and sort order are dropped; the resolver gets only the URI.
        /// </summary>
        public Database.ICursor LoadInBackground() => (m_Context ?? Android.App.Application.Context).ContentResolver.Query(m_Uri, null, null, null, null);
    }

    public interface IDialogInterface { }
    public interface IDialogInterfaceOnClickListener { void OnClick(IDialogInterface dialog, int which); }
    public interface IDialogInterfaceOnCancelListener { void OnCancel(IDialogInterface dialog); }

    public class DialogClickEventArgs : EventArgs { public DialogClickEventArgs(int which) { Which = which; } public int Which { get; } }

    public class Intent : Java.Lang.Object, OS.IParcelable
    {
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }
        // The class of the app that the intent starts.
        internal Type Component { get; }
        public Net.Uri Data { get; private set; }
        public string DataString => Data?.ToString();
        public virtual string Action { get; private set; }
        private readonly OS.Bundle m_Extras = new OS.Bundle();
        public bool GetBooleanExtra(string name, bool defaultValue) => m_Extras.Values.TryGetValue(name, out var value) && value is bool b ? b : defaultValue;
        /// <summary>
        /// The title is dropped; Android stores it as the chooser's title extra.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target);
        /// <summary>
        /// Category, flags and type are ignored and not kept on the intent, unlike Android.
        /// </summary>
        public Intent AddCategory(string category) => this;
        public Intent AddFlags(ActivityFlags flags) => this;
        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) => this;
        public Intent PutExtra(string name, bool value) { m_Extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, int value) { m_Extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { m_Extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, OS.IParcelable value) { m_Extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, OS.IParcelable[] value) { m_Extras.Values[name] = value; return this; }
        public Intent PutParcelableArrayListExtra(string name, System.Collections.Generic.IList<OS.IParcelable> value) { m_Extras.Values[name] = value; return this; }
        public int GetIntExtra(string name, int defaultValue) => m_Extras.Values.TryGetValue(name, out var value) && value is int i ? i : defaultValue;
        public Intent PutExtras(OS.Bundle extras)
        {
            foreach (var extra in extras.Values)
                m_Extras.Values[extra.Key] = extra.Value;
            return this;
        }
        public System.Collections.IList GetParcelableArrayListExtra(string name) => m_Extras.Values.TryGetValue(name, out var value) ? value as System.Collections.IList : null;
        public ComponentName ResolveActivity(PM.PackageManager pm) => new ComponentName();
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenSize = 1024 }
    public enum LaunchMode { SingleTop = 1, SingleTask = 2 }
    public enum ScreenOrientation { Landscape = 0, Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }
    [Flags] public enum PackageInfoFlags { None = 0 }

    public class PackageInfo : Java.Lang.Object { public int VersionCode { get; set; } public string VersionName { get; set; } }

    public class ApplicationInfo : Java.Lang.Object { }

    public abstract class PackageManager : Java.Lang.Object
    {
        public abstract PackageInfo GetPackageInfo(string packageName, [GeneratedEnum] PackageInfoFlags flags);
        public abstract ApplicationInfo GetApplicationInfo(string packageName, [GeneratedEnum] PackageInfoFlags flags);
        public abstract Intent GetLaunchIntentForPackage(string packageName);
        public class NameNotFoundException : Java.Lang.Exception { }
    }

    // The application's assembly version stands for the package's versionName (major.minor) and versionCode (major).
    internal class AssemblyPackageManager : PackageManager
    {
        public override PackageInfo GetPackageInfo(string packageName, [GeneratedEnum] PackageInfoFlags flags)
        {
            var version = Android.App.Application.Context.GetType().Assembly.GetName().Version;
            return new PackageInfo { VersionName = version.ToString(2), VersionCode = version.Major };
        }
        public override ApplicationInfo GetApplicationInfo(string packageName, [GeneratedEnum] PackageInfoFlags flags) => new ApplicationInfo();
        public override Intent GetLaunchIntentForPackage(string packageName) => null;
    }
}

namespace Android.Content.Res
{
    public enum Orientation { Portrait = 1, Landscape = 2 }
    [Flags] public enum ScreenLayout { SizeMask = 15, SizeLarge = 3 }

    public class ColorStateList : Java.Lang.Object { }

    public sealed class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
        public Orientation Orientation { get; set; }
        public ScreenLayout ScreenLayout { get; set; }
    }

    public class TypedArray : Java.Lang.Object { public int IndexCount => 0; public int GetIndex(int at) => 0; public bool GetBoolean(int index, bool defValue) => defValue; public int GetResourceId(int index, int defValue) => defValue; public void Recycle() { } }

    // The device's resources: a portrait phone screen in the machine's locale; colours and
    // drawables are plain objects that draw nothing.
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();
        public virtual Configuration Configuration { get; } = new Configuration { Locale = Java.Util.Locale.Default, Orientation = Orientation.Portrait };
        public virtual Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920 };
        public ColorStateList GetColorStateList(int id) => new ColorStateList();
        /// <summary>
        /// Every id gives 0 here and GetString gives null, where Android throws
        /// Resources.NotFoundException for an id it does not have.
        /// </summary>
        public float GetDimension(int id) => 0;
        public Graphics.Drawables.Drawable GetDrawable(int id) => new Graphics.Drawables.ColorDrawable(Graphics.Color.Transparent);
        public string GetString(int id) => null;

        public sealed class Theme : Java.Lang.Object
        {
            public TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray();
            public bool ResolveAttribute(int resid, Util.TypedValue outValue, bool resolveRefs) => false;
        }
    }
}
