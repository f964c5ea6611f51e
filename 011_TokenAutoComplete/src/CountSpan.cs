/*
 * Binds the Java class com/tokenautocomplete/CountSpan, a ViewSpan, so that C# can reach its text
 * field, its five-argument constructor and setCount. Field and method IDs are resolved against
 * class_ref once and cached in static fields. SetCount dispatches virtually or nonvirtually by
 * exact type, and a static callback lets Java reach a managed SetCount override.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Java.Lang;

namespace TokenAutoComplete
{
	[Register ("com/tokenautocomplete/CountSpan", DoNotGenerateAcw = true)]
	public class CountSpan : ViewSpan
	{
		static IntPtr text_jfieldId;
		internal static IntPtr java_class_handle;
		static IntPtr id_ctor_ILandroid_content_Context_III;
		static Delegate cb_setCount_I;
		static IntPtr id_setCount_I;

	    /// <summary>
	    /// The getter reads the Java field and converts it to a managed string while taking over
	    /// the local reference. The setter creates a Java string, stores it in the field and
	    /// deletes its own local reference in finally.
	    /// </summary>
	    [Register("text")]
        public string Text {
			get {
				if (text_jfieldId == IntPtr.Zero)
					text_jfieldId = JNIEnv.GetFieldID (class_ref, "text", "Ljava/lang/String;");
				IntPtr value = JNIEnv.GetObjectField(base.Handle, text_jfieldId);
				return JNIEnv.GetString(value, JniHandleOwnership.TransferLocalRef);
			}
            set {
				if (text_jfieldId == IntPtr.Zero)
					text_jfieldId = JNIEnv.GetFieldID (class_ref, "text", "Ljava/lang/String;");
				IntPtr value2 = JNIEnv.NewString(value);
				try {
					JNIEnv.SetField(base.Handle, text_jfieldId, value2);
				} finally {
					JNIEnv.DeleteLocalRef(value2);
				}
			}
		}

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/tokenautocomplete/CountSpan", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override System.Type ThresholdType {
			get { return typeof (CountSpan); }
		}

		protected CountSpan (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(ILandroid/content/Context;III)V", "")]
		public unsafe CountSpan (int p0, Context p1, int p2, int p3, int p4) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle already exists, no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			JValue* args = stackalloc JValue [5];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			args [2] = new JValue (p2);
			args [3] = new JValue (p3);
			args [4] = new JValue (p4);
			// A managed subclass is instantiated from its own Java type using the constructor
			// signature. Otherwise this class's cached constructor ID is used, and in both cases
			// creation is split into a start step and a finish step.
			if (GetType () != typeof (CountSpan)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(ILandroid/content/Context;III)V", args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(ILandroid/content/Context;III)V", args);
				return;
			}

			if (id_ctor_ILandroid_content_Context_III == IntPtr.Zero)
				id_ctor_ILandroid_content_Context_III = JNIEnv.GetMethodID (class_ref, "<init>", "(ILandroid/content/Context;III)V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_ILandroid_content_Context_III, args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_ILandroid_content_Context_III, args);
		}

		static Delegate GetSetCount_IHandler ()
		{
			if (cb_setCount_I == null)
				cb_setCount_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCount_I);
			return cb_setCount_I;
		}

		/// <summary>
		/// Java-to-managed callback for setCount; it goes through the virtual SetCount, so
		/// overrides run.
		/// </summary>
		static void n_SetCount_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var self = Java.Lang.Object.GetObject<CountSpan> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			self.SetCount (p0);
		}

		[Register ("setCount", "(I)V", "GetSetCount_IHandler")]
		public virtual unsafe void SetCount (int p0)
		{
			if (id_setCount_I == IntPtr.Zero)
				id_setCount_I = JNIEnv.GetMethodID (class_ref, "setCount", "(I)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			// An exact CountSpan gets a virtual call; a subclass gets a nonvirtual call to this
			// class's Java setCount.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setCount_I, args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCount", "(I)V"), args);
		}
	}
}
