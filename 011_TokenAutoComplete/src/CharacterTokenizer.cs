/*
 * Binds the Java class com/tokenautocomplete/CharacterTokenizer to C# so it can serve as a
 * MultiAutoCompleteTextView tokenizer, carrying its three operations across JNI. Managed calls go
 * through virtual methods. Each one looks up and caches a Java method ID, turns its arguments into
 * JNI handles, invokes Java and frees the local reference. Java calls into managed overrides
 * arrive through static n_ callbacks, whose delegates are built lazily by the Get...Handler
 * methods named in the Register attributes. The string overloads wrap a .NET string in a
 * Java.Lang.String and dispose it after the call.
 */
using System;
using Android.Runtime;
using Android.Widget;
using Java.Lang;

namespace TokenAutoComplete
{
	[Register ("com/tokenautocomplete/CharacterTokenizer", DoNotGenerateAcw = true)]
	public class CharacterTokenizer : Java.Lang.Object, MultiAutoCompleteTextView.ITokenizer
	{
		/// <summary>
		/// Cached JNI class reference, filled through class_ref on first access and reused
		/// afterwards.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// The cb_ fields cache callback delegates and the id_ fields cache Java method IDs; each
		/// starts empty and is set on first use.
		/// </summary>
		static Delegate cb_findTokenEnd_Ljava_lang_CharSequence_I;
		static IntPtr id_findTokenEnd_Ljava_lang_CharSequence_I;
		static Delegate cb_findTokenStart_Ljava_lang_CharSequence_I;
		static IntPtr id_findTokenStart_Ljava_lang_CharSequence_I;
		static Delegate cb_terminateToken_Ljava_lang_CharSequence_;
		static IntPtr id_terminateToken_Ljava_lang_CharSequence_;

		internal static IntPtr class_ref {
			get {
				// FindClass fills java_class_handle through the ref argument the first time, so
				// later reads do not look the class up again.
				return JNIEnv.FindClass ("com/tokenautocomplete/CharacterTokenizer", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType together pick virtual or nonvirtual dispatch in the
		/// methods below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override System.Type ThresholdType {
			get { return typeof (CharacterTokenizer); }
		}

		/// <summary>
		/// Wraps an existing Java object handle; transfer says whether this wrapper takes ownership
		/// of that reference.
		/// </summary>
		protected CharacterTokenizer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Named in the Register attribute on FindTokenEnd; builds the delegate Java uses to call
		/// back into managed code once, then returns the cached one.
		/// </summary>
		static Delegate GetFindTokenEnd_Ljava_lang_CharSequence_IHandler ()
		{
			if (cb_findTokenEnd_Ljava_lang_CharSequence_I == null)
				cb_findTokenEnd_Ljava_lang_CharSequence_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int>) n_FindTokenEnd_Ljava_lang_CharSequence_I);
			return cb_findTokenEnd_Ljava_lang_CharSequence_I;
		}

		/// <summary>
		/// Runs when Java calls findTokenEnd on an object backed by a managed instance. Both
		/// handles are borrowed (DoNotTransfer), so they are not released here. The call goes
		/// through the virtual FindTokenEnd, so a managed override takes effect.
		/// </summary>
		static int n_FindTokenEnd_Ljava_lang_CharSequence_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			var self = Java.Lang.Object.GetObject<CharacterTokenizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var text = Java.Lang.Object.GetObject<ICharSequence> (native_p0, JniHandleOwnership.DoNotTransfer);
			return self.FindTokenEnd (text, p1);
		}

		[Register ("findTokenEnd", "(Ljava/lang/CharSequence;I)I", "GetFindTokenEnd_Ljava_lang_CharSequence_IHandler")]
		public virtual unsafe int FindTokenEnd (ICharSequence p0, int p1)
		{
			// The method ID is resolved only on the first call and reused after that.
			if (id_findTokenEnd_Ljava_lang_CharSequence_I == IntPtr.Zero)
				id_findTokenEnd_Ljava_lang_CharSequence_I = JNIEnv.GetMethodID (class_ref, "findTokenEnd", "(Ljava/lang/CharSequence;I)I");
			// Makes a local reference for the text; the finally block deletes it even if the Java
			// call throws, so repeated calls do not fill the local reference table.
			IntPtr native_p0 = Android.Runtime.CharSequence.ToLocalJniHandle (p0);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (native_p0);
				args [1] = new JValue (p1);
				// When the runtime type is exactly CharacterTokenizer, a normal virtual call is
				// used. For a managed subclass, the Java implementation of this class is called
				// nonvirtually, so a subclass override that calls base does not loop back into
				// itself.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_findTokenEnd_Ljava_lang_CharSequence_I, args);
				// Unlike the cached ID above, this method ID is looked up on every call.
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "findTokenEnd", "(Ljava/lang/CharSequence;I)I"), args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		public int FindTokenEnd (string p0, int p1)
		{
			// A null string is passed on as a null CharSequence; otherwise the temporary Java
			// string is disposed once the result is back.
			var r = p0 == null ? null : new Java.Lang.String (p0);
			var res = FindTokenEnd (r, p1);
			r?.Dispose ();
			return res;
		}

		static Delegate GetFindTokenStart_Ljava_lang_CharSequence_IHandler ()
		{
			if (cb_findTokenStart_Ljava_lang_CharSequence_I == null)
				cb_findTokenStart_Ljava_lang_CharSequence_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int>) n_FindTokenStart_Ljava_lang_CharSequence_I);
			return cb_findTokenStart_Ljava_lang_CharSequence_I;
		}

		/// <summary>
		/// Java-side entry for findTokenStart, with the same borrowed-handle and override rules as
		/// the findTokenEnd callback.
		/// </summary>
		static int n_FindTokenStart_Ljava_lang_CharSequence_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			var self = Java.Lang.Object.GetObject<CharacterTokenizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var text = Java.Lang.Object.GetObject<ICharSequence> (native_p0, JniHandleOwnership.DoNotTransfer);
			return self.FindTokenStart (text, p1);
		}

		[Register ("findTokenStart", "(Ljava/lang/CharSequence;I)I", "GetFindTokenStart_Ljava_lang_CharSequence_IHandler")]
		public virtual unsafe int FindTokenStart (ICharSequence p0, int p1)
		{
			if (id_findTokenStart_Ljava_lang_CharSequence_I == IntPtr.Zero)
				id_findTokenStart_Ljava_lang_CharSequence_I = JNIEnv.GetMethodID (class_ref, "findTokenStart", "(Ljava/lang/CharSequence;I)I");
			// Local reference for the text, released in finally whatever the outcome of the call.
			IntPtr native_p0 = Android.Runtime.CharSequence.ToLocalJniHandle (p0);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (native_p0);
				args [1] = new JValue (p1);
				// Uses the same exact-type test as FindTokenEnd to choose between a virtual and a
				// nonvirtual call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_findTokenStart_Ljava_lang_CharSequence_I, args);
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "findTokenStart", "(Ljava/lang/CharSequence;I)I"), args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		public int FindTokenStart (string p0, int p1)
		{
			var r = p0 == null ? null : new Java.Lang.String (p0);
			var res = FindTokenStart (r, p1);
			r?.Dispose ();
			return res;
		}

		static Delegate GetTerminateToken_Ljava_lang_CharSequence_Handler ()
		{
			if (cb_terminateToken_Ljava_lang_CharSequence_ == null)
				cb_terminateToken_Ljava_lang_CharSequence_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_TerminateToken_Ljava_lang_CharSequence_);
			return cb_terminateToken_Ljava_lang_CharSequence_;
		}

		/// <summary>
		/// The managed result is turned into a fresh local reference, which becomes the value
		/// returned to Java.
		/// </summary>
		static IntPtr n_TerminateToken_Ljava_lang_CharSequence_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var self = Java.Lang.Object.GetObject<CharacterTokenizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var text = Java.Lang.Object.GetObject<ICharSequence> (native_p0, JniHandleOwnership.DoNotTransfer);
			return Android.Runtime.CharSequence.ToLocalJniHandle (self.TerminateTokenFormatted (text));
		}

		/// <summary>
		/// Java's terminateToken appears here as TerminateTokenFormatted, returning ICharSequence;
		/// the string form is TerminateToken below.
		/// </summary>
		[Register ("terminateToken", "(Ljava/lang/CharSequence;)Ljava/lang/CharSequence;", "GetTerminateToken_Ljava_lang_CharSequence_Handler")]
		public virtual unsafe ICharSequence TerminateTokenFormatted (ICharSequence p0)
		{
			if (id_terminateToken_Ljava_lang_CharSequence_ == IntPtr.Zero)
				id_terminateToken_Ljava_lang_CharSequence_ = JNIEnv.GetMethodID (class_ref, "terminateToken", "(Ljava/lang/CharSequence;)Ljava/lang/CharSequence;");
			IntPtr native_p0 = Android.Runtime.CharSequence.ToLocalJniHandle (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (native_p0);
				// TransferLocalRef lets the returned wrapper take over the reference Java
				// returned, so only the argument reference is deleted in finally.
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<ICharSequence> (JNIEnv.CallObjectMethod (Handle, id_terminateToken_Ljava_lang_CharSequence_, args), JniHandleOwnership.TransferLocalRef);
				return Java.Lang.Object.GetObject<ICharSequence> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "terminateToken", "(Ljava/lang/CharSequence;)Ljava/lang/CharSequence;"), args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		public string TerminateToken (string p0)
		{
			var r = p0 == null ? null : new Java.Lang.String (p0);
			var res = TerminateTokenFormatted (r);
			r?.Dispose ();
			// A null result from Java gives a null string.
			return res?.ToString ();
		}
	}
}
