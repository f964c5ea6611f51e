// Stand-in for Xamarin.Android (Mono.Android) Android.OS/Net/Database/Provider and small namespaces: plain signatures so the app compiles; the host is not rebuilt.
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
        public Bundle() { }
        public int GetInt(string key) => 0;
        public string GetString(string key) => null;
        public void PutBoolean(string key, bool value) { }
        public void PutInt(string key, int value) { }
        public void PutString(string key, string value) { }
    }

    public class Build : Java.Lang.Object
    {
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

    public sealed class Looper : Java.Lang.Object { public static Looper MainLooper => null; }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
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
        public static Uri FromFile(Java.IO.File file) => null;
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

    // What a content provider of the stand-in device answers: no rows.
    internal sealed class EmptyCursor : Java.Lang.Object, ICursor
    {
        public int Count => 0;
        public bool IsAfterLast => true;
        public void Close() { }
        public int GetColumnIndex(string columnName) => -1;
        public int GetColumnIndexOrThrow(string columnName) => throw new ArgumentException(columnName);
        public string GetString(int columnIndex) => throw new IndexOutOfRangeException();
        public long GetLong(int columnIndex) => throw new IndexOutOfRangeException();
        public bool MoveToFirst() => false;
        public bool MoveToNext() => false;
    }
}

namespace Android.Provider
{
    public sealed class ContactsContract : Java.Lang.Object
    {
        public sealed class CommonDataKinds : Java.Lang.Object
        {
            public sealed class Email : Java.Lang.Object { public static Net.Uri ContentUri => null; public static class InterfaceConsts { public const string Data1 = "data1"; } }
            public sealed class Phone : Java.Lang.Object { public static Net.Uri ContentUri => null; public static class InterfaceConsts { public const string Data1 = "data1"; } }
        }
    }

    public sealed class DocumentsContract : Java.Lang.Object
    {
        public static string GetDocumentId(Net.Uri documentUri) => null;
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
        public virtual bool IsProviderEnabled(string provider) => false;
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
