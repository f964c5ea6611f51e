// Stand-in for Xamarin.Android (Mono.Android) Java.* bindings: plain signatures so the app compiles; the host is not rebuilt.
using System;
using System.Linq;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; private set; }
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => typeof(Object);
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { Handle = value; }
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
        /// <summary>
        /// Converting an array always gives null, unlike Xamarin.Android, which wraps it in a Java
        /// array.
        /// </summary>
        public static implicit operator Object(Object[] value) => null;
        /// <summary>
        /// Both overloads always give null, unlike Xamarin.Android, which returns the managed peer
        /// for the handle.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => null;
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => null;
    }

    public interface ICharSequence : IJavaObject { }
    public interface IRunnable { void Run(); }

    public sealed class String : Object, ICharSequence { private readonly string _value; public String(string value) { _value = value; } public override string ToString() => _value ?? ""; }

    public sealed class Class : Object
    {
        private Class(Type type) { Type = type; }
        internal Type Type { get; }
        public static Class FromType(Type type) => new Class(type);
    }

    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { }
        public Throwable(string message, System.Exception inner = null) : base(message, inner) { }
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { }
    }

    public class Exception : Throwable { public Exception() { } public Exception(string message, System.Exception inner = null) : base(message, inner) { } }
    public class RuntimeException : Exception { public RuntimeException() { } public RuntimeException(string message, System.Exception inner = null) : base(message, inner) { } }
    public class SecurityException : RuntimeException { }
    public class NoSuchMethodError : Throwable { }

    public static class JavaSystem { public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
}

namespace Java.IO
{
    // A file of the stand-in device is a path on this machine.
    public class File : Java.Lang.Object
    {
        public File(File dir, string name) : this(dir?.Path, name) { }
        public File(string dir, string name) { Path = dir == null ? name : System.IO.Path.Combine(dir, name); }
        public string Path { get; }
        // A relative path would be under the device's read-only root.
        public bool Mkdirs() => System.IO.Path.IsPathRooted(Path) && !System.IO.Directory.Exists(Path) && System.IO.Directory.CreateDirectory(Path).Exists;
    }
}

namespace Java.Util
{
    // The device locale is this machine's culture.
    public sealed class Locale : Java.Lang.Object
    {
        public static Locale Default => new Locale();
        public string Country => System.Globalization.CultureInfo.CurrentCulture.Name.Split('-').Skip(1).FirstOrDefault() ?? "";
        public string Language => System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        /// <summary>
        /// Always empty here, while Java's Locale gives the three-letter country code when one is
        /// set.
        /// </summary>
        public string ISO3Country => "";
    }
}

namespace Java.Util.Concurrent { internal static class NamespaceMarker { } }

namespace Java.Interop
{
    public class JniPeerMembers { public JniPeerMembers(string jniPeerTypeName, Type managedPeerType) { } }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute { public ExportAttribute() { } public ExportAttribute(string name) { } }
}
