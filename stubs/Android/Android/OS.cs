// Stand-in for Xamarin.Android (Mono.Android) Android.OS/Net/Database/Provider and small namespaces: plain objects that keep what the app puts in them; the host is not rebuilt.
using System;
using Android.Content;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
        }
    }

    public static class Resource
    {
        public static class Attribute { public const int ActionBarSize = 16843499; }
        public static class Id { public const int Content = 16908290; public const int Home = 16908332; }
        public static class String { public const int Ok = 17039370; }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { Lollipop = 21 }

    public interface IParcelable : Runtime.IJavaObject { }
    public interface IBinder : Runtime.IJavaObject { }

    public class Binder : Java.Lang.Object, IBinder
    {
        public Binder() { }
        protected Binder(IntPtr javaReference, Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly System.Collections.Generic.Dictionary<string, object> m_Values = new System.Collections.Generic.Dictionary<string, object>();
        public Bundle() { }
        internal System.Collections.Generic.IDictionary<string, object> Values => m_Values;
        public int GetInt(string key) => m_Values.TryGetValue(key, out var value) && value is int i ? i : 0;
        public string GetString(string key) => m_Values.TryGetValue(key, out var value) ? value as string : null;
        public void PutBoolean(string key, bool value) => m_Values[key] = value;
        public void PutInt(string key, int value) => m_Values[key] = value;
        public void PutString(string key, string value) => m_Values[key] = value;
    }

    public class Build : Java.Lang.Object
    {
        /// <summary>
        /// Fixed values: Model is null and SdkInt is always Lollipop, where Android reports the
        /// device's own.
        /// </summary>
        public static string Model => null;
        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Lollipop;
        }
    }

    public class Environment : Java.Lang.Object
    {
        public static string DirectoryDcim => "DCIM";
        public static string DirectoryDocuments => "Documents";
        public static string DirectoryPictures => "Pictures";
        // The device's shared storage is the folder "sdcard" in the user's home.
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "sdcard");
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }

    /// <summary>
    /// MainLooper is null here, where Android gives the main thread's looper.
    /// </summary>
    public sealed class Looper : Java.Lang.Object { public static Looper MainLooper => null; }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        /// <summary>
        /// Neither PostDelayed overload ever runs the action and both return false, where Android
        /// queues it and returns true once queued.
        /// </summary>
        public bool PostDelayed(Action action, long delayMillis) => false;
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => false;
    }
}

namespace Android.Net
{
    // A URI keeps its text; the parts are read as System.Uri reads them.
    public abstract class Uri : Java.Lang.Object, OS.IParcelable
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);
        public static Uri FromFile(Java.IO.File file) => new StringUri(new System.Uri(System.IO.Path.GetFullPath(file.Path)).AbsoluteUri);
        public abstract string Authority { get; }
        public abstract string Path { get; }
        public abstract string Scheme { get; }
        public abstract Builder BuildUpon();
        public sealed class Builder : Java.Lang.Object
        {
            private string _text;
            internal Builder(string text) { _text = text; }
            public Builder AppendQueryParameter(string key, string value)
            {
                // Parameters go at the very end of the text, after any fragment, where Android's
                // builder keeps the fragment last.
                _text += (_text.Contains("?") ? "&" : "?") + System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value ?? "");
                return this;
            }
            public Uri Build() => Parse(_text);
        }
    }

    internal sealed class StringUri : Uri
    {
        private readonly string _text;
        public StringUri(string text) { _text = text; }
        private System.Uri Parsed => System.Uri.TryCreate(_text, UriKind.Absolute, out var u) ? u : null;
        public override string Authority => Parsed?.Authority;
        public override string Path => Parsed?.AbsolutePath;
        /// <summary>
        /// A text that System.Uri cannot read as absolute still gets a scheme here, the text before
        /// its first colon (all of "foo" for "foo"), where Android gives null for a relative URI;
        /// Path is System.Uri's escaped AbsolutePath, where Android's getPath decodes it.
        /// </summary>
        public override string Scheme => Parsed?.Scheme ?? _text.Split(':')[0];
        public override Builder BuildUpon() => new Builder(_text);
        public override string ToString() => _text;
    }
}

namespace Android.Database
{
    public interface ICursor : Runtime.IJavaObject
    {
        int Count { get; }
        bool IsAfterLast { get; }
        void Close();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        long GetLong(int columnIndex);
        bool MoveToFirst();
        bool MoveToNext();
    }

    // What a content provider of the stand-in device answers: rows of one text column ("data1"),
    // none where it has nothing.
    internal sealed class EmptyCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] m_Rows;
        private int m_Position = -1;
        public EmptyCursor(params string[] rows) { m_Rows = rows; }
        public int Count => m_Rows.Length;
        /// <summary>
        /// With no rows and before any move, IsAfterLast reads false here, where Android's cursors
        /// report true for an empty cursor.
        /// </summary>
        public bool IsAfterLast => m_Position >= m_Rows.Length;
        public void Close() { }
        public int GetColumnIndex(string columnName) => columnName == "data1" ? 0 : -1;
        public int GetColumnIndexOrThrow(string columnName) => columnName == "data1" ? 0 : throw new ArgumentException(columnName);
        public string GetString(int columnIndex) => columnIndex == 0 && m_Position >= 0 && m_Position < m_Rows.Length ? m_Rows[m_Position] : throw new IndexOutOfRangeException();
        public long GetLong(int columnIndex) => long.Parse(GetString(columnIndex));
        public bool MoveToFirst() { m_Position = 0; return m_Rows.Length > 0; }
        public bool MoveToNext() { m_Position++; return m_Position < m_Rows.Length; }
    }
}

namespace Android.Provider
{
    public sealed class ContactsContract : Java.Lang.Object
    {
        public sealed class CommonDataKinds : Java.Lang.Object
        {
            public sealed class Email : Java.Lang.Object { public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/data/emails"); public static class InterfaceConsts { public const string Data1 = "data1"; } }
            public sealed class Phone : Java.Lang.Object { public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/data/phones"); public static class InterfaceConsts { public const string Data1 = "data1"; } }
        }
    }

    public sealed class DocumentsContract : Java.Lang.Object
    {
        public static string GetDocumentId(Net.Uri documentUri) => null;
        /// <summary>
        /// IsDocumentUri is always false and GetDocumentId always null, where Android inspects the
        /// URI.
        /// </summary>
        public static bool IsDocumentUri(Context context, Net.Uri uri) => false;
    }

    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public const string ExtraOutput = "output";
        public const string ExtraVideoQuality = "android.intent.extra.videoQuality";
        public static class MediaColumns { public const string Data = "_data"; }
        public sealed class Audio : Java.Lang.Object { public sealed class Media : Java.Lang.Object { public static Net.Uri ExternalContentUri => null; } }
        public sealed class Video : Java.Lang.Object { public sealed class Media : Java.Lang.Object { public static Net.Uri ExternalContentUri => null; } }
        public sealed class Images : Java.Lang.Object
        {
            public static class ImageColumns { public const string Data = "_data"; }
            public sealed class Media : Java.Lang.Object { public static Net.Uri ExternalContentUri => null; }
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object { public virtual string NetworkCountryIso => null; }
}

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        // Location is on: the host hands the device its position.
        public virtual bool IsProviderEnabled(string provider) => true;
    }

    public class Location : Java.Lang.Object
    {
        public virtual float Accuracy { get; set; }
        public virtual double Latitude { get; set; }
        public virtual double Longitude { get; set; }
        public virtual long Time { get; set; }
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object { public virtual int Id => 0; }
}
