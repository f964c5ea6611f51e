/*
 * Exposes the Java view class com.github.sellerex.circleprogress.DonutProgress to managed code,
 * with each managed object holding a Handle to one Java object. Each public property and protected
 * method finds its Java method ID once, stores it in a static field, and then calls the Java
 * getter, setter or method through JNIEnv. Calls made on a managed subclass go nonvirtually to
 * ThresholdClass, so the Java code of DonutProgress runs instead of bouncing back into managed
 * overrides. Calls in the other direction come from Java through the static n_ callbacks, which
 * the Register attributes reach by handler name, so Java calls reach managed overrides. Two
 * protected properties read and write the Java fields innerBottomTextPaint and textPaint directly.
 * The class handle, method IDs, field IDs and callback delegates are static, so every instance
 * shares them.
 */
using System;
using Android.Runtime;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Com.Github.Sellerex.Circleprogress
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']"
	[global::Android.Runtime.Register ("com/github/sellerex/circleprogress/DonutProgress", DoNotGenerateAcw=true)]
	public class DonutProgress : global::Android.Views.View {

		/// <summary>
		/// Field ID of the Java field innerBottomTextPaint, shared by the getter, the setter and
		/// every instance, because a JNI field ID belongs to the class, not to one object;
		/// IntPtr.Zero means it has not been looked up yet.
		/// </summary>
		static IntPtr id_innerBottomTextPaint;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/field[@name='innerBottomTextPaint']"
		[Register ("innerBottomTextPaint")]
		protected Android.Graphics.Paint InnerBottomTextPaint {
			// Reads the Java field straight from the object behind Handle and calls no Java
			// getter, so any logic a Java accessor might have is bypassed.
			get {
				// The lookup runs on the first access only; the type signature must match the Java
				// field's declared type exactly or GetFieldID fails.
				if (id_innerBottomTextPaint == IntPtr.Zero)
					id_innerBottomTextPaint = JNIEnv.GetFieldID (class_ref, "innerBottomTextPaint", "Landroid/graphics/Paint;");
				// GetObjectField returns a JNI local reference to the Paint stored in the field.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_innerBottomTextPaint);
				// TransferLocalRef gives the local reference to the wrapper lookup, which takes
				// charge of releasing it, so reading this property in a loop does not pile up
				// local references.
				return global::Java.Lang.Object.GetObject<Android.Graphics.Paint> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			// Writes the Java field directly, with the same lazily cached field ID the getter
			// uses.
			set {
				if (id_innerBottomTextPaint == IntPtr.Zero)
					id_innerBottomTextPaint = JNIEnv.GetFieldID (class_ref, "innerBottomTextPaint", "Landroid/graphics/Paint;");
				// Makes a fresh local reference for the managed Paint so SetField has a JNI handle
				// to store.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// The try block exists only so the local reference made above is released on every
				// path out of the setter.
				try {
					// SetField stores the reference in the Java field, which then keeps the Paint
					// reachable on the Java side independent of this local reference.
					JNIEnv.SetField (Handle, id_innerBottomTextPaint, native_value);
				} finally {
					// Deleted in finally so the local reference is freed even when SetField
					// throws; without it each set would leave one entry in the current frame's
					// local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Field ID for the Java field textPaint; it follows the same pattern as
		/// innerBottomTextPaint above, with the same lazy lookup and the same local reference
		/// handling in the getter and setter.
		/// </summary>
		static IntPtr id_textPaint;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/field[@name='textPaint']"
		[Register ("textPaint")]
		protected Android.Graphics.Paint TextPaint {
			get {
				if (id_textPaint == IntPtr.Zero)
					id_textPaint = JNIEnv.GetFieldID (class_ref, "textPaint", "Landroid/graphics/Paint;");
				// Local reference to the Paint in textPaint, passed with TransferLocalRef on the
				// next line so it is released by the wrapper lookup.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_textPaint);
				return global::Java.Lang.Object.GetObject<Android.Graphics.Paint> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_textPaint == IntPtr.Zero)
					id_textPaint = JNIEnv.GetFieldID (class_ref, "textPaint", "Landroid/graphics/Paint;");
				// As in the other field setter, the temporary local reference is deleted in the
				// finally block below after SetField.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, id_textPaint, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Global handle to the Java class, filled on first use of class_ref; the new modifier
		/// hides the member of the same name in the base View type, so this class keeps its own
		/// handle.
		/// </summary>
		internal new static IntPtr java_class_handle;
		/// <summary>
		/// Every method and field ID in this class is looked up against this class reference, so it
		/// must resolve before any Java call is made.
		/// </summary>
		internal static unsafe IntPtr class_ref {
			get {
				// FindClass writes the found class into java_class_handle through the ref argument
				// and reuses it while it is non-zero, so the name lookup happens once per process.
				return JNIEnv.FindClass ("com/github/sellerex/circleprogress/DonutProgress", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where the managed hierarchy meets this Java class;
		/// every member compares GetType() with ThresholdType to choose between a virtual and a
		/// nonvirtual JNI call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// For an instance whose runtime type is exactly DonutProgress this equals GetType(), which
		/// selects the plain virtual call path in every member.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (DonutProgress); }
		}

		/// <summary>
		/// Wraps an existing Java object: the handle and its ownership go straight to the base
		/// class and no Java constructor runs.
		/// </summary>
		protected DonutProgress (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of the Java constructor taking a Context, cached on first use by an instance
		/// of exactly this type.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/constructor[@name='DonutProgress' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe DonutProgress (Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call above binds no Java object, so Handle is normally zero here; a
			// non-zero handle means a Java object is already bound to this wrapper, and the
			// constructor returns rather than make a second one.
			if (Handle != IntPtr.Zero)
				return;

			// The argument buffer lives on the stack and is sized to the constructor's argument
			// count; it only has to last until the create calls below return.
			JValue* __args = stackalloc JValue [1];
			// A null context is sent to Java as a null JNI reference instead of failing in the
			// cast.
			__args [0] = new JValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			// For a managed subclass the Java object is created from the Java class tied to
			// GetType(), found by constructor signature, so Java calls on that object can reach
			// the subclass's overrides; creating it from class_ref would lose them.
			if (GetType () != typeof (DonutProgress)) {
				// Creation is split: StartCreateInstance allocates the Java object and SetHandle
				// binds it to this wrapper, taking over the local reference, before
				// FinishCreateInstance runs the Java constructor, so callbacks made during
				// construction already find this managed object.
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor on the object now bound to Handle; the signature
				// string must match the one given to StartCreateInstance.
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", __args);
				// Returning here keeps the exact-type path below from creating a second Java
				// object.
				return;
			}

			// Exact-type path: the constructor ID is looked up once against class_ref and reused
			// by later constructions.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			// Same two-step order as the subclass path: bind the new object first, then run its
			// constructor with the same argument buffer.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
		}

		/// <summary>
		/// Method ID of the Java constructor taking a Context and an AttributeSet, cached on first
		/// use in the same way as the one-argument constructor.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/constructor[@name='DonutProgress' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe DonutProgress (Android.Content.Context context, Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the one-argument constructor when a Java object is already
			// bound.
			if (Handle != IntPtr.Zero)
				return;

			// Two-slot buffer: slot 0 holds the context handle, slot 1 the attribute set.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			// attrs goes in through the JValue overload for Java objects, while context is
			// unwrapped by hand above with an explicit null check.
			__args [1] = new JValue (attrs);
			// Subclass test as before; the signature string has to match the Java constructor
			// exactly, down to the trailing V for the void return.
			if (GetType () != typeof (DonutProgress)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args);
				return;
			}

			// Lazy lookup of the two-argument constructor ID on class_ref, done only for instances
			// of exactly this type.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args);
		}

		/// <summary>
		/// Method ID of the Java constructor that also takes an int style attribute, cached on
		/// first use.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/constructor[@name='DonutProgress' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe DonutProgress (Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard against building a second Java object for an already bound wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// Three-slot buffer in parameter order: context, attrs, defStyleAttr.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JValue (attrs);
			// defStyleAttr is passed through as a plain JNI int; nothing on the managed side
			// checks its value.
			__args [2] = new JValue (defStyleAttr);
			// Subclass path again: the Java class for GetType() is found by the three-argument
			// signature.
			if (GetType () != typeof (DonutProgress)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", __args);
				return;
			}

			// Lazy lookup of the three-argument constructor ID for the exact-type path.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
			// Binding before the constructor runs lets callbacks made during the Java constructor
			// reach this wrapper.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, __args);
		}

		/// <summary>
		/// Callback delegate for Java calls to getFinishedStrokeColor, built once and then reused;
		/// the Register attribute on the getter names the handler method that returns it.
		/// </summary>
		static Delegate cb_getFinishedStrokeColor;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute when a Java class for a managed subclass binds
		/// its native methods; CreateDelegate wraps n_GetFinishedStrokeColor so managed exceptions
		/// are handled at the JNI boundary instead of crossing it raw.
		/// </summary>
		static Delegate GetGetFinishedStrokeColorHandler ()
		{
			// The delegate is created only once and then reused; the static field keeps it
			// reachable for as long as Java may call through it.
			if (cb_getFinishedStrokeColor == null)
				cb_getFinishedStrokeColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFinishedStrokeColor);
			return cb_getFinishedStrokeColor;
		}

		/// <summary>
		/// Entry point from Java: jnienv is the calling thread's JNI environment and native__this
		/// the Java object the call was made on.
		/// </summary>
		static int n_GetFinishedStrokeColor (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the calling Java frame; the lookup
			// only finds the managed object bound to it and must not release the reference.
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the virtual property, so a managed override runs; if the subclass does not
			// override it, the base getter takes the nonvirtual path to the Java method and the
			// call does not come back here.
			return __this.FinishedStrokeColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Callback delegate for Java calls to setFinishedStrokeColor, built and cached the same
		/// way as the getter's delegate.
		/// </summary>
		static Delegate cb_setFinishedStrokeColor_I;
#pragma warning disable 0169
		static Delegate GetSetFinishedStrokeColor_IHandler ()
		{
			if (cb_setFinishedStrokeColor_I == null)
				cb_setFinishedStrokeColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFinishedStrokeColor_I);
			return cb_setFinishedStrokeColor_I;
		}

		/// <summary>
		/// The int arrives from Java unchanged and is assigned through the virtual property, so a
		/// managed override sees it before the Java setter does.
		/// </summary>
		static void n_SetFinishedStrokeColor_I (IntPtr jnienv, IntPtr native__this, int finishedStrokeColor)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FinishedStrokeColor = finishedStrokeColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs of the Java getter and setter, each filled on first use and shared by all
		/// instances.
		/// </summary>
		static IntPtr id_getFinishedStrokeColor;
		static IntPtr id_setFinishedStrokeColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getFinishedStrokeColor' and count(parameter)=0]"
		public virtual unsafe int FinishedStrokeColor {
			// The third Register argument names the handler that gives Java a delegate to
			// n_GetFinishedStrokeColor, which links this getter to that callback.
			[Register ("getFinishedStrokeColor", "()I", "GetGetFinishedStrokeColorHandler")]
			get {
				if (id_getFinishedStrokeColor == IntPtr.Zero)
					id_getFinishedStrokeColor = JNIEnv.GetMethodID (class_ref, "getFinishedStrokeColor", "()I");
				// For an instance of exactly this type a normal virtual call is made; for a
				// managed subclass a virtual call would reach the subclass's Java class, forward
				// to the managed override and call this getter again without end, so the call is
				// nonvirtual on ThresholdClass, which looks up its method ID anew on every call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getFinishedStrokeColor);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFinishedStrokeColor", "()I"));
			}
			[Register ("setFinishedStrokeColor", "(I)V", "GetSetFinishedStrokeColor_IHandler")]
			set {
				if (id_setFinishedStrokeColor_I == IntPtr.Zero)
					id_setFinishedStrokeColor_I = JNIEnv.GetMethodID (class_ref, "setFinishedStrokeColor", "(I)V");
				// One-slot stack buffer; the JValue stores the int as a JNI int argument.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Same dispatch choice as the getter: virtual call for the exact type, nonvirtual
				// on ThresholdClass for a subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setFinishedStrokeColor_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFinishedStrokeColor", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getFinishedStrokeWidth; it repeats the color property's pattern,
		/// but with a float return.
		/// </summary>
		static Delegate cb_getFinishedStrokeWidth;
#pragma warning disable 0169
		static Delegate GetGetFinishedStrokeWidthHandler ()
		{
			if (cb_getFinishedStrokeWidth == null)
				cb_getFinishedStrokeWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetFinishedStrokeWidth);
			return cb_getFinishedStrokeWidth;
		}

		static float n_GetFinishedStrokeWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The float from the managed getter or its override is returned to Java as a JNI
			// float.
			return __this.FinishedStrokeWidth;
		}
#pragma warning restore 0169

		static Delegate cb_setFinishedStrokeWidth_F;
#pragma warning disable 0169
		static Delegate GetSetFinishedStrokeWidth_FHandler ()
		{
			if (cb_setFinishedStrokeWidth_F == null)
				cb_setFinishedStrokeWidth_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetFinishedStrokeWidth_F);
			return cb_setFinishedStrokeWidth_F;
		}

		static void n_SetFinishedStrokeWidth_F (IntPtr jnienv, IntPtr native__this, float finishedStrokeWidth)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The float from Java is assigned through the virtual property, so a managed subclass
			// can intercept it.
			__this.FinishedStrokeWidth = finishedStrokeWidth;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the width getter and setter, both looked up lazily against class_ref.
		/// </summary>
		static IntPtr id_getFinishedStrokeWidth;
		static IntPtr id_setFinishedStrokeWidth_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getFinishedStrokeWidth' and count(parameter)=0]"
		public virtual unsafe float FinishedStrokeWidth {
			[Register ("getFinishedStrokeWidth", "()F", "GetGetFinishedStrokeWidthHandler")]
			get {
				if (id_getFinishedStrokeWidth == IntPtr.Zero)
					id_getFinishedStrokeWidth = JNIEnv.GetMethodID (class_ref, "getFinishedStrokeWidth", "()F");
				// Exact-type test again, so a subclass's call cannot loop back into its own
				// override through Java.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getFinishedStrokeWidth);
				else
					return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFinishedStrokeWidth", "()F"));
			}
			[Register ("setFinishedStrokeWidth", "(F)V", "GetSetFinishedStrokeWidth_FHandler")]
			set {
				if (id_setFinishedStrokeWidth_F == IntPtr.Zero)
					id_setFinishedStrokeWidth_F = JNIEnv.GetMethodID (class_ref, "setFinishedStrokeWidth", "(F)V");
				// The width goes to Java as a JNI float, with no range or sign check on the
				// managed side.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setFinishedStrokeWidth_F, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFinishedStrokeWidth", "(F)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getInnerBackgroundColor, built once and then reused, as with the
		/// other properties.
		/// </summary>
		static Delegate cb_getInnerBackgroundColor;
#pragma warning disable 0169
		static Delegate GetGetInnerBackgroundColorHandler ()
		{
			if (cb_getInnerBackgroundColor == null)
				cb_getInnerBackgroundColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetInnerBackgroundColor);
			return cb_getInnerBackgroundColor;
		}

		static int n_GetInnerBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the int from the managed property, which may be a subclass override, back to
			// the Java caller.
			return __this.InnerBackgroundColor;
		}
#pragma warning restore 0169

		static Delegate cb_setInnerBackgroundColor_I;
#pragma warning disable 0169
		static Delegate GetSetInnerBackgroundColor_IHandler ()
		{
			if (cb_setInnerBackgroundColor_I == null)
				cb_setInnerBackgroundColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetInnerBackgroundColor_I);
			return cb_setInnerBackgroundColor_I;
		}

		static void n_SetInnerBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int innerBackgroundColor)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int from Java through the virtual setter, so overrides see every value
			// Java sets.
			__this.InnerBackgroundColor = innerBackgroundColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method IDs for getInnerBackgroundColor and setInnerBackgroundColor.
		/// </summary>
		static IntPtr id_getInnerBackgroundColor;
		static IntPtr id_setInnerBackgroundColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getInnerBackgroundColor' and count(parameter)=0]"
		public virtual unsafe int InnerBackgroundColor {
			[Register ("getInnerBackgroundColor", "()I", "GetGetInnerBackgroundColorHandler")]
			get {
				if (id_getInnerBackgroundColor == IntPtr.Zero)
					id_getInnerBackgroundColor = JNIEnv.GetMethodID (class_ref, "getInnerBackgroundColor", "()I");
				// Virtual call for the exact type, nonvirtual on ThresholdClass otherwise, for the
				// recursion reason given at FinishedStrokeColor.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getInnerBackgroundColor);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInnerBackgroundColor", "()I"));
			}
			[Register ("setInnerBackgroundColor", "(I)V", "GetSetInnerBackgroundColor_IHandler")]
			set {
				if (id_setInnerBackgroundColor_I == IntPtr.Zero)
					id_setInnerBackgroundColor_I = JNIEnv.GetMethodID (class_ref, "setInnerBackgroundColor", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setInnerBackgroundColor_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setInnerBackgroundColor", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getInnerBottomText; this is the first string property, so
		/// references must be handled on top of the usual pattern.
		/// </summary>
		static Delegate cb_getInnerBottomText;
#pragma warning disable 0169
		static Delegate GetGetInnerBottomTextHandler ()
		{
			if (cb_getInnerBottomText == null)
				cb_getInnerBottomText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInnerBottomText);
			return cb_getInnerBottomText;
		}

		static IntPtr n_GetInnerBottomText (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString copies the managed string into a new Java string, and its local reference
			// goes back to Java as the method's return value, so this callback does not delete it.
			return JNIEnv.NewString (__this.InnerBottomText);
		}
#pragma warning restore 0169

		static Delegate cb_setInnerBottomText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetInnerBottomText_Ljava_lang_String_Handler ()
		{
			if (cb_setInnerBottomText_Ljava_lang_String_ == null)
				cb_setInnerBottomText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetInnerBottomText_Ljava_lang_String_);
			return cb_setInnerBottomText_Ljava_lang_String_;
		}

		/// <summary>
		/// Java passes the new text as a jstring reference, which has to be turned into a managed
		/// string before the property can be set.
		/// </summary>
		static void n_SetInnerBottomText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_innerBottomText)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer: the string reference belongs to the Java caller, so it is read but
			// not deleted here.
			string innerBottomText = JNIEnv.GetString (native_innerBottomText, JniHandleOwnership.DoNotTransfer);
			__this.InnerBottomText = innerBottomText;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the text getter and setter, each filled on first use.
		/// </summary>
		static IntPtr id_getInnerBottomText;
		static IntPtr id_setInnerBottomText_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getInnerBottomText' and count(parameter)=0]"
		public virtual unsafe string InnerBottomText {
			[Register ("getInnerBottomText", "()Ljava/lang/String;", "GetGetInnerBottomTextHandler")]
			get {
				if (id_getInnerBottomText == IntPtr.Zero)
					id_getInnerBottomText = JNIEnv.GetMethodID (class_ref, "getInnerBottomText", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getInnerBottomText), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInnerBottomText", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setInnerBottomText", "(Ljava/lang/String;)V", "GetSetInnerBottomText_Ljava_lang_String_Handler")]
			set {
				if (id_setInnerBottomText_Ljava_lang_String_ == IntPtr.Zero)
					id_setInnerBottomText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setInnerBottomText", "(Ljava/lang/String;)V");
				// The managed text is copied into a new Java string whose local reference is owned
				// here and must be deleted after the call.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setInnerBottomText_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setInnerBottomText", "(Ljava/lang/String;)V"), __args);
				} finally {
					// Runs even if the Java setter throws, so the local reference made by
					// NewString is always freed.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Callback delegate for getInnerBottomTextColor; an int property with the same shape as
		/// FinishedStrokeColor.
		/// </summary>
		static Delegate cb_getInnerBottomTextColor;
#pragma warning disable 0169
		static Delegate GetGetInnerBottomTextColorHandler ()
		{
			if (cb_getInnerBottomTextColor == null)
				cb_getInnerBottomTextColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetInnerBottomTextColor);
			return cb_getInnerBottomTextColor;
		}

		static int n_GetInnerBottomTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes the managed value, possibly from an override, back to Java as a JNI int.
			return __this.InnerBottomTextColor;
		}
#pragma warning restore 0169

		static Delegate cb_setInnerBottomTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetInnerBottomTextColor_IHandler ()
		{
			if (cb_setInnerBottomTextColor_I == null)
				cb_setInnerBottomTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetInnerBottomTextColor_I);
			return cb_setInnerBottomTextColor_I;
		}

		static void n_SetInnerBottomTextColor_I (IntPtr jnienv, IntPtr native__this, int innerBottomTextColor)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InnerBottomTextColor = innerBottomTextColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method IDs for the text color getter and setter.
		/// </summary>
		static IntPtr id_getInnerBottomTextColor;
		static IntPtr id_setInnerBottomTextColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getInnerBottomTextColor' and count(parameter)=0]"
		public virtual unsafe int InnerBottomTextColor {
			[Register ("getInnerBottomTextColor", "()I", "GetGetInnerBottomTextColorHandler")]
			get {
				if (id_getInnerBottomTextColor == IntPtr.Zero)
					id_getInnerBottomTextColor = JNIEnv.GetMethodID (class_ref, "getInnerBottomTextColor", "()I");
				// The exact-type test decides between a virtual call and a nonvirtual one, as in
				// every accessor here.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getInnerBottomTextColor);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInnerBottomTextColor", "()I"));
			}
			[Register ("setInnerBottomTextColor", "(I)V", "GetSetInnerBottomTextColor_IHandler")]
			set {
				if (id_setInnerBottomTextColor_I == IntPtr.Zero)
					id_setInnerBottomTextColor_I = JNIEnv.GetMethodID (class_ref, "setInnerBottomTextColor", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setInnerBottomTextColor_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setInnerBottomTextColor", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getInnerBottomTextSize; a float property handled like
		/// FinishedStrokeWidth.
		/// </summary>
		static Delegate cb_getInnerBottomTextSize;
#pragma warning disable 0169
		static Delegate GetGetInnerBottomTextSizeHandler ()
		{
			if (cb_getInnerBottomTextSize == null)
				cb_getInnerBottomTextSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetInnerBottomTextSize);
			return cb_getInnerBottomTextSize;
		}

		static float n_GetInnerBottomTextSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.InnerBottomTextSize;
		}
#pragma warning restore 0169

		static Delegate cb_setInnerBottomTextSize_F;
#pragma warning disable 0169
		static Delegate GetSetInnerBottomTextSize_FHandler ()
		{
			if (cb_setInnerBottomTextSize_F == null)
				cb_setInnerBottomTextSize_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetInnerBottomTextSize_F);
			return cb_setInnerBottomTextSize_F;
		}

		static void n_SetInnerBottomTextSize_F (IntPtr jnienv, IntPtr native__this, float innerBottomTextSize)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The float from Java is set through the virtual property, not stored straight into a
			// field.
			__this.InnerBottomTextSize = innerBottomTextSize;
		}
#pragma warning restore 0169

		static IntPtr id_getInnerBottomTextSize;
		static IntPtr id_setInnerBottomTextSize_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getInnerBottomTextSize' and count(parameter)=0]"
		public virtual unsafe float InnerBottomTextSize {
			[Register ("getInnerBottomTextSize", "()F", "GetGetInnerBottomTextSizeHandler")]
			get {
				if (id_getInnerBottomTextSize == IntPtr.Zero)
					id_getInnerBottomTextSize = JNIEnv.GetMethodID (class_ref, "getInnerBottomTextSize", "()F");
				// Virtual call for the exact type, nonvirtual on ThresholdClass for subclasses.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getInnerBottomTextSize);
				else
					return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInnerBottomTextSize", "()F"));
			}
			[Register ("setInnerBottomTextSize", "(F)V", "GetSetInnerBottomTextSize_FHandler")]
			set {
				if (id_setInnerBottomTextSize_F == IntPtr.Zero)
					id_setInnerBottomTextSize_F = JNIEnv.GetMethodID (class_ref, "setInnerBottomTextSize", "(F)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setInnerBottomTextSize_F, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setInnerBottomTextSize", "(F)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getMax; Max and Progress are separate int properties with no link
		/// between them on the managed side.
		/// </summary>
		static Delegate cb_getMax;
#pragma warning disable 0169
		static Delegate GetGetMaxHandler ()
		{
			if (cb_getMax == null)
				cb_getMax = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMax);
			return cb_getMax;
		}

		static int n_GetMax (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Max;
		}
#pragma warning restore 0169

		static Delegate cb_setMax_I;
#pragma warning disable 0169
		static Delegate GetSetMax_IHandler ()
		{
			if (cb_setMax_I == null)
				cb_setMax_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMax_I);
			return cb_setMax_I;
		}

		static void n_SetMax_I (IntPtr jnienv, IntPtr native__this, int max)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Assigns the value from Java through the virtual setter, so a subclass override of
			// Max sees calls from either side.
			__this.Max = max;
		}
#pragma warning restore 0169

		static IntPtr id_getMax;
		static IntPtr id_setMax_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getMax' and count(parameter)=0]"
		public virtual unsafe int Max {
			[Register ("getMax", "()I", "GetGetMaxHandler")]
			get {
				if (id_getMax == IntPtr.Zero)
					id_getMax = JNIEnv.GetMethodID (class_ref, "getMax", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getMax);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMax", "()I"));
			}
			// Max is passed to Java as given; the managed setter does no range check and does not
			// compare it with Progress.
			[Register ("setMax", "(I)V", "GetSetMax_IHandler")]
			set {
				if (id_setMax_I == IntPtr.Zero)
					id_setMax_I = JNIEnv.GetMethodID (class_ref, "setMax", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setMax_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMax", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getPrefixText, a string property with the same reference handling
		/// as InnerBottomText.
		/// </summary>
		static Delegate cb_getPrefixText;
#pragma warning disable 0169
		static Delegate GetGetPrefixTextHandler ()
		{
			if (cb_getPrefixText == null)
				cb_getPrefixText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPrefixText);
			return cb_getPrefixText;
		}

		static IntPtr n_GetPrefixText (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The new Java string is returned to the Java caller, which then owns its reference.
			return JNIEnv.NewString (__this.PrefixText);
		}
#pragma warning restore 0169

		static Delegate cb_setPrefixText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetPrefixText_Ljava_lang_String_Handler ()
		{
			if (cb_setPrefixText_Ljava_lang_String_ == null)
				cb_setPrefixText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPrefixText_Ljava_lang_String_);
			return cb_setPrefixText_Ljava_lang_String_;
		}

		static void n_SetPrefixText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_prefixText)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the caller's string without taking ownership, since the reference belongs to
			// the Java frame.
			string prefixText = JNIEnv.GetString (native_prefixText, JniHandleOwnership.DoNotTransfer);
			__this.PrefixText = prefixText;
		}
#pragma warning restore 0169

		static IntPtr id_getPrefixText;
		static IntPtr id_setPrefixText_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getPrefixText' and count(parameter)=0]"
		public virtual unsafe string PrefixText {
			[Register ("getPrefixText", "()Ljava/lang/String;", "GetGetPrefixTextHandler")]
			get {
				if (id_getPrefixText == IntPtr.Zero)
					id_getPrefixText = JNIEnv.GetMethodID (class_ref, "getPrefixText", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getPrefixText), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPrefixText", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setPrefixText", "(Ljava/lang/String;)V", "GetSetPrefixText_Ljava_lang_String_Handler")]
			set {
				if (id_setPrefixText_Ljava_lang_String_ == IntPtr.Zero)
					id_setPrefixText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setPrefixText", "(Ljava/lang/String;)V");
				// NewString makes a local reference that the finally block below deletes after the
				// Java call.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setPrefixText_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPrefixText", "(Ljava/lang/String;)V"), __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Callback delegate for getProgress; an int property with the same shape as Max.
		/// </summary>
		static Delegate cb_getProgress;
#pragma warning disable 0169
		static Delegate GetGetProgressHandler ()
		{
			if (cb_getProgress == null)
				cb_getProgress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetProgress);
			return cb_getProgress;
		}

		static int n_GetProgress (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Progress;
		}
#pragma warning restore 0169

		static Delegate cb_setProgress_I;
#pragma warning disable 0169
		static Delegate GetSetProgress_IHandler ()
		{
			if (cb_setProgress_I == null)
				cb_setProgress_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetProgress_I);
			return cb_setProgress_I;
		}

		static void n_SetProgress_I (IntPtr jnienv, IntPtr native__this, int progress)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The progress value from Java is forwarded through the virtual property unchanged.
			__this.Progress = progress;
		}
#pragma warning restore 0169

		static IntPtr id_getProgress;
		static IntPtr id_setProgress_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getProgress' and count(parameter)=0]"
		public virtual unsafe int Progress {
			[Register ("getProgress", "()I", "GetGetProgressHandler")]
			get {
				if (id_getProgress == IntPtr.Zero)
					id_getProgress = JNIEnv.GetMethodID (class_ref, "getProgress", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getProgress);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getProgress", "()I"));
			}
			// Progress goes to Java as given; the managed setter applies no limit based on Max.
			[Register ("setProgress", "(I)V", "GetSetProgress_IHandler")]
			set {
				if (id_setProgress_I == IntPtr.Zero)
					id_setProgress_I = JNIEnv.GetMethodID (class_ref, "setProgress", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setProgress_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setProgress", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getSuffixText, a string property handled like PrefixText.
		/// </summary>
		static Delegate cb_getSuffixText;
#pragma warning disable 0169
		static Delegate GetGetSuffixTextHandler ()
		{
			if (cb_getSuffixText == null)
				cb_getSuffixText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSuffixText);
			return cb_getSuffixText;
		}

		static IntPtr n_GetSuffixText (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed suffix is copied into a new Java string that is returned to the Java
			// caller.
			return JNIEnv.NewString (__this.SuffixText);
		}
#pragma warning restore 0169

		static Delegate cb_setSuffixText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetSuffixText_Ljava_lang_String_Handler ()
		{
			if (cb_setSuffixText_Ljava_lang_String_ == null)
				cb_setSuffixText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSuffixText_Ljava_lang_String_);
			return cb_setSuffixText_Ljava_lang_String_;
		}

		static void n_SetSuffixText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_suffixText)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the Java argument without deleting it, because its reference belongs to the
			// caller.
			string suffixText = JNIEnv.GetString (native_suffixText, JniHandleOwnership.DoNotTransfer);
			__this.SuffixText = suffixText;
		}
#pragma warning restore 0169

		static IntPtr id_getSuffixText;
		static IntPtr id_setSuffixText_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getSuffixText' and count(parameter)=0]"
		public virtual unsafe string SuffixText {
			[Register ("getSuffixText", "()Ljava/lang/String;", "GetGetSuffixTextHandler")]
			get {
				if (id_getSuffixText == IntPtr.Zero)
					id_getSuffixText = JNIEnv.GetMethodID (class_ref, "getSuffixText", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getSuffixText), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSuffixText", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setSuffixText", "(Ljava/lang/String;)V", "GetSetSuffixText_Ljava_lang_String_Handler")]
			set {
				if (id_setSuffixText_Ljava_lang_String_ == IntPtr.Zero)
					id_setSuffixText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setSuffixText", "(Ljava/lang/String;)V");
				// A local reference is made for the new text and released in the finally block
				// whether or not the call throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setSuffixText_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSuffixText", "(Ljava/lang/String;)V"), __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Callback delegate for getTextColor; an int property with the same pattern as the other
		/// colors.
		/// </summary>
		static Delegate cb_getTextColor;
#pragma warning disable 0169
		static Delegate GetGetTextColorHandler ()
		{
			if (cb_getTextColor == null)
				cb_getTextColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTextColor);
			return cb_getTextColor;
		}

		static int n_GetTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TextColor;
		}
#pragma warning restore 0169

		static Delegate cb_setTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetTextColor_IHandler ()
		{
			if (cb_setTextColor_I == null)
				cb_setTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTextColor_I);
			return cb_setTextColor_I;
		}

		static void n_SetTextColor_I (IntPtr jnienv, IntPtr native__this, int textColor)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int from Java is assigned through the virtual setter, so any subclass override
			// runs.
			__this.TextColor = textColor;
		}
#pragma warning restore 0169

		static IntPtr id_getTextColor;
		static IntPtr id_setTextColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getTextColor' and count(parameter)=0]"
		public virtual unsafe int TextColor {
			[Register ("getTextColor", "()I", "GetGetTextColorHandler")]
			get {
				if (id_getTextColor == IntPtr.Zero)
					id_getTextColor = JNIEnv.GetMethodID (class_ref, "getTextColor", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getTextColor);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTextColor", "()I"));
			}
			[Register ("setTextColor", "(I)V", "GetSetTextColor_IHandler")]
			set {
				if (id_setTextColor_I == IntPtr.Zero)
					id_setTextColor_I = JNIEnv.GetMethodID (class_ref, "setTextColor", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Same exact-type dispatch rule as the other setters.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTextColor_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextColor", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getTextSize; a float property with the same pattern as
		/// InnerBottomTextSize.
		/// </summary>
		static Delegate cb_getTextSize;
#pragma warning disable 0169
		static Delegate GetGetTextSizeHandler ()
		{
			if (cb_getTextSize == null)
				cb_getTextSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetTextSize);
			return cb_getTextSize;
		}

		static float n_GetTextSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TextSize;
		}
#pragma warning restore 0169

		static Delegate cb_setTextSize_F;
#pragma warning disable 0169
		static Delegate GetSetTextSize_FHandler ()
		{
			if (cb_setTextSize_F == null)
				cb_setTextSize_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetTextSize_F);
			return cb_setTextSize_F;
		}

		static void n_SetTextSize_F (IntPtr jnienv, IntPtr native__this, float textSize)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The float from Java is forwarded through the virtual property.
			__this.TextSize = textSize;
		}
#pragma warning restore 0169

		static IntPtr id_getTextSize;
		static IntPtr id_setTextSize_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getTextSize' and count(parameter)=0]"
		public virtual unsafe float TextSize {
			[Register ("getTextSize", "()F", "GetGetTextSizeHandler")]
			get {
				if (id_getTextSize == IntPtr.Zero)
					id_getTextSize = JNIEnv.GetMethodID (class_ref, "getTextSize", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getTextSize);
				else
					return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTextSize", "()F"));
			}
			[Register ("setTextSize", "(F)V", "GetSetTextSize_FHandler")]
			set {
				if (id_setTextSize_F == IntPtr.Zero)
					id_setTextSize_F = JNIEnv.GetMethodID (class_ref, "setTextSize", "(F)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Virtual call for the exact type, nonvirtual on ThresholdClass for subclasses.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTextSize_F, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextSize", "(F)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getUnfinishedStrokeColor; an int property with the same pattern as
		/// FinishedStrokeColor.
		/// </summary>
		static Delegate cb_getUnfinishedStrokeColor;
#pragma warning disable 0169
		static Delegate GetGetUnfinishedStrokeColorHandler ()
		{
			if (cb_getUnfinishedStrokeColor == null)
				cb_getUnfinishedStrokeColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetUnfinishedStrokeColor);
			return cb_getUnfinishedStrokeColor;
		}

		static int n_GetUnfinishedStrokeColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UnfinishedStrokeColor;
		}
#pragma warning restore 0169

		static Delegate cb_setUnfinishedStrokeColor_I;
#pragma warning disable 0169
		static Delegate GetSetUnfinishedStrokeColor_IHandler ()
		{
			if (cb_setUnfinishedStrokeColor_I == null)
				cb_setUnfinishedStrokeColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetUnfinishedStrokeColor_I);
			return cb_setUnfinishedStrokeColor_I;
		}

		static void n_SetUnfinishedStrokeColor_I (IntPtr jnienv, IntPtr native__this, int unfinishedStrokeColor)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int from Java is assigned through the virtual property.
			__this.UnfinishedStrokeColor = unfinishedStrokeColor;
		}
#pragma warning restore 0169

		static IntPtr id_getUnfinishedStrokeColor;
		static IntPtr id_setUnfinishedStrokeColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getUnfinishedStrokeColor' and count(parameter)=0]"
		public virtual unsafe int UnfinishedStrokeColor {
			[Register ("getUnfinishedStrokeColor", "()I", "GetGetUnfinishedStrokeColorHandler")]
			get {
				if (id_getUnfinishedStrokeColor == IntPtr.Zero)
					id_getUnfinishedStrokeColor = JNIEnv.GetMethodID (class_ref, "getUnfinishedStrokeColor", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getUnfinishedStrokeColor);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUnfinishedStrokeColor", "()I"));
			}
			[Register ("setUnfinishedStrokeColor", "(I)V", "GetSetUnfinishedStrokeColor_IHandler")]
			set {
				if (id_setUnfinishedStrokeColor_I == IntPtr.Zero)
					id_setUnfinishedStrokeColor_I = JNIEnv.GetMethodID (class_ref, "setUnfinishedStrokeColor", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Same exact-type dispatch as the finished stroke color setter.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setUnfinishedStrokeColor_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setUnfinishedStrokeColor", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for getUnfinishedStrokeWidth; a float property with the same pattern
		/// as FinishedStrokeWidth.
		/// </summary>
		static Delegate cb_getUnfinishedStrokeWidth;
#pragma warning disable 0169
		static Delegate GetGetUnfinishedStrokeWidthHandler ()
		{
			if (cb_getUnfinishedStrokeWidth == null)
				cb_getUnfinishedStrokeWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetUnfinishedStrokeWidth);
			return cb_getUnfinishedStrokeWidth;
		}

		static float n_GetUnfinishedStrokeWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UnfinishedStrokeWidth;
		}
#pragma warning restore 0169

		static Delegate cb_setUnfinishedStrokeWidth_F;
#pragma warning disable 0169
		static Delegate GetSetUnfinishedStrokeWidth_FHandler ()
		{
			if (cb_setUnfinishedStrokeWidth_F == null)
				cb_setUnfinishedStrokeWidth_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetUnfinishedStrokeWidth_F);
			return cb_setUnfinishedStrokeWidth_F;
		}

		static void n_SetUnfinishedStrokeWidth_F (IntPtr jnienv, IntPtr native__this, float unfinishedStrokeWidth)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The float from Java is forwarded through the virtual setter.
			__this.UnfinishedStrokeWidth = unfinishedStrokeWidth;
		}
#pragma warning restore 0169

		static IntPtr id_getUnfinishedStrokeWidth;
		static IntPtr id_setUnfinishedStrokeWidth_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='getUnfinishedStrokeWidth' and count(parameter)=0]"
		public virtual unsafe float UnfinishedStrokeWidth {
			[Register ("getUnfinishedStrokeWidth", "()F", "GetGetUnfinishedStrokeWidthHandler")]
			get {
				if (id_getUnfinishedStrokeWidth == IntPtr.Zero)
					id_getUnfinishedStrokeWidth = JNIEnv.GetMethodID (class_ref, "getUnfinishedStrokeWidth", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getUnfinishedStrokeWidth);
				else
					return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUnfinishedStrokeWidth", "()F"));
			}
			[Register ("setUnfinishedStrokeWidth", "(F)V", "GetSetUnfinishedStrokeWidth_FHandler")]
			set {
				if (id_setUnfinishedStrokeWidth_F == IntPtr.Zero)
					id_setUnfinishedStrokeWidth_F = JNIEnv.GetMethodID (class_ref, "setUnfinishedStrokeWidth", "(F)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Virtual call for the exact type, nonvirtual on ThresholdClass otherwise.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setUnfinishedStrokeWidth_F, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setUnfinishedStrokeWidth", "(F)V"), __args);
			}
		}

		/// <summary>
		/// Callback delegate for initByAttributes, the protected method that takes a TypedArray,
		/// built once and then reused.
		/// </summary>
		static Delegate cb_initByAttributes_Landroid_content_res_TypedArray_;
#pragma warning disable 0169
		static Delegate GetInitByAttributes_Landroid_content_res_TypedArray_Handler ()
		{
			if (cb_initByAttributes_Landroid_content_res_TypedArray_ == null)
				cb_initByAttributes_Landroid_content_res_TypedArray_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_InitByAttributes_Landroid_content_res_TypedArray_);
			return cb_initByAttributes_Landroid_content_res_TypedArray_;
		}

		/// <summary>
		/// Java calls this when a managed subclass's Java class runs initByAttributes, passing the
		/// TypedArray as a JNI reference.
		/// </summary>
		static void n_InitByAttributes_Landroid_content_res_TypedArray_ (IntPtr jnienv, IntPtr native__this, IntPtr native_attributes)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The TypedArray reference belongs to the Java caller, so it is wrapped with
			// DoNotTransfer, and this code neither deletes nor recycles it.
			global::Android.Content.Res.TypedArray attributes = global::Java.Lang.Object.GetObject<global::Android.Content.Res.TypedArray> (native_attributes, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual method, so a managed override runs; without an override the base
			// method below makes a nonvirtual call to the Java implementation.
			__this.InitByAttributes (attributes);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID of initByAttributes, cached on first use.
		/// </summary>
		static IntPtr id_initByAttributes_Landroid_content_res_TypedArray_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='initByAttributes' and count(parameter)=1 and parameter[1][@type='android.content.res.TypedArray']]"
		[Register ("initByAttributes", "(Landroid/content/res/TypedArray;)V", "GetInitByAttributes_Landroid_content_res_TypedArray_Handler")]
		protected virtual unsafe void InitByAttributes (Android.Content.Res.TypedArray attributes)
		{
			if (id_initByAttributes_Landroid_content_res_TypedArray_ == IntPtr.Zero)
				id_initByAttributes_Landroid_content_res_TypedArray_ = JNIEnv.GetMethodID (class_ref, "initByAttributes", "(Landroid/content/res/TypedArray;)V");
			JValue* __args = stackalloc JValue [1];
			// The TypedArray goes in through the JValue overload for Java objects.
			__args [0] = new JValue (attributes);
			// The exact-type test keeps a subclass's base call from dispatching through Java back
			// into its own override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_initByAttributes_Landroid_content_res_TypedArray_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initByAttributes", "(Landroid/content/res/TypedArray;)V"), __args);
		}

		/// <summary>
		/// Callback delegate for initPainters, a protected method with no arguments, built once and
		/// then reused.
		/// </summary>
		static Delegate cb_initPainters;
#pragma warning disable 0169
		static Delegate GetInitPaintersHandler ()
		{
			if (cb_initPainters == null)
				cb_initPainters = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InitPainters);
			return cb_initPainters;
		}

		static void n_InitPainters (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Sellerex.Circleprogress.DonutProgress __this = global::Java.Lang.Object.GetObject<global::Com.Github.Sellerex.Circleprogress.DonutProgress> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the virtual method, so a managed subclass override takes effect for calls made
			// from Java.
			__this.InitPainters ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID of initPainters, cached on first use.
		/// </summary>
		static IntPtr id_initPainters;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.sellerex.circleprogress']/class[@name='DonutProgress']/method[@name='initPainters' and count(parameter)=0]"
		[Register ("initPainters", "()V", "GetInitPaintersHandler")]
		protected virtual unsafe void InitPainters ()
		{
			if (id_initPainters == IntPtr.Zero)
				id_initPainters = JNIEnv.GetMethodID (class_ref, "initPainters", "()V");
			// No arguments, so no buffer is built; dispatch follows the same exact-type rule as
			// the other members.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_initPainters);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initPainters", "()V"));
		}

	}
}
