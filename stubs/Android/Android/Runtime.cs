// Stand-in for Xamarin.Android (Mono.Android) Android.Runtime: plain signatures so the app compiles; the host is not rebuilt.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Declares the runtime types that bindings compile against. Every JNIEnv call does nothing and
    /// returns zero, a null handle or null, so no Java class is found and no Java object is created
    /// or called.
    /// </summary>
    public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        /// <summary>
        /// The signature and connector are dropped here; the real attribute keeps them in its
        /// Signature and Connector properties.
        /// </summary>
        public RegisterAttribute(string name, string signature, string connector) { Name = name; }
        // The Java name of the class, as layouts name it.
        public string Name { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    /// <summary>
    /// Each constructor drops its value, unlike the real JValue, which holds it as an argument for
    /// a JNI call.
    /// </summary>
    public struct JValue
    {
        public JValue(int value) { }
        public JValue(float value) { }
        public JValue(IntPtr value) { }
        public JValue(IJavaObject value) { }
    }

    public static unsafe class JNIEnv
    {
        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle) => IntPtr.Zero;
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;
        public static IntPtr GetFieldID(IntPtr kls, string name, string signature) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId) => IntPtr.Zero;
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters) { }
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature) { }
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) { }
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId) { }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) { }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) { }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) { }
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => 0;
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => 0;
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => 0;
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => 0;
        public static float CallFloatMethod(IntPtr jobject, IntPtr jmethod) => 0;
        public static float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => 0;
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => IntPtr.Zero;
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => IntPtr.Zero;
        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) => IntPtr.Zero;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val) { }
        public static void DeleteLocalRef(IntPtr jobject) { }
        public static IntPtr NewString(string text) => IntPtr.Zero;
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => null;
        public static IntPtr ToLocalJniHandle(IJavaObject value) => IntPtr.Zero;
    }

    public static class CharSequence { public static IntPtr ToLocalJniHandle(Java.Lang.ICharSequence value) => IntPtr.Zero; }

    public static class JNINativeWrapper { public static Delegate CreateDelegate(Delegate dlg) => dlg; }

    public class RaiseThrowableEventArgs : EventArgs { public Exception Exception => null; }

    public static class AndroidEnvironment { public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser; }

    public class XAPeerMembers : Java.Interop.JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }
}
