// Stand-in for Xamarin.Android (Mono.Android) Android.Views/Text/Util: plain views in a tree that FindViewById searches, clicks and options menus; views draw nothing; the host is not rebuilt.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    /// <summary>
    /// Keeps a plain tree of views with no drawing or layout. A ViewGroup holds its children in the
    /// order they were added and sets their Parent. FindViewById searches depth-first from the view
    /// it is called on. Attachment spreads down from the window's decor frame, which is attached as
    /// soon as its Window is built, so a view added below an attached group is attached at once.
    /// Sizes and most queries give zero, false or null.
    /// </summary>
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }
    [Flags] public enum ShowAsAction { Always = 2 }
    [Flags] public enum SoftInput { StateHidden = 2 }
    public enum SurfaceType { PushBuffers = 3 }
    public enum WindowFeatures { NoTitle = 1 }
    [Flags] public enum WindowManagerFlags { DimBehind = 2, Fullscreen = 1024 }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public interface IViewParent : IJavaObject { IViewParent Parent { get; } }

    public interface IMenu : IJavaObject { IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title); }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetShowAsAction([GeneratedEnum] ShowAsAction actionEnum);
    }

    public class MenuInflater : Java.Lang.Object { }

    // An options menu: its items, in the order they were added.
    internal sealed class OptionsMenu : Java.Lang.Object, IMenu
    {
        public readonly System.Collections.Generic.List<OptionsMenuItem> Items = new System.Collections.Generic.List<OptionsMenuItem>();
        public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title)
        {
            var item = new OptionsMenuItem(itemId, title?.ToString());
            Items.Add(item);
            return item;
        }
    }

    internal sealed class OptionsMenuItem : Java.Lang.Object, IMenuItem
    {
        public OptionsMenuItem(int itemId, string title) { ItemId = itemId; Title = title; }
        public int ItemId { get; }
        public string Title { get; }
        public IMenuItem SetIcon(int iconRes) => this;
        public IMenuItem SetShowAsAction([GeneratedEnum] ShowAsAction actionEnum) => this;
    }

    public sealed class MotionEvent : Java.Lang.Object { public MotionEventActions Action => default; public float GetX() => 0; public float GetY() => 0; }

    public class Display : Java.Lang.Object
    {
        public virtual int Height => 0;
        public virtual int Width => 0;
        /// <summary>
        /// Leaves outSize unchanged, while Android fills it with the display size.
        /// </summary>
        public virtual void GetSize(Graphics.Point outSize) { }
    }

    public interface IWindowManager : IJavaObject { Display DefaultDisplay { get; } }

    // Builds the view tree of a layout that ships with the app (see LayoutXml).
    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context m_Context;
        private LayoutInflater(Context context) { m_Context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot) => LayoutXml.Inflate(m_Context ?? root?.Context, resource, root, attachToRoot);
    }

    public class Surface : Java.Lang.Object { public Surface(Graphics.SurfaceTexture surfaceTexture) { } }

    public interface ISurfaceHolder : IJavaObject
    {
        Surface Surface { get; }
        void AddCallback(ISurfaceHolderCallback callback);
        void SetType([GeneratedEnum] SurfaceType type);
    }

    public interface ISurfaceHolderCallback
    {
        void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Graphics.Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        /// <summary>
        /// Alpha leaves the view unchanged here, and Start runs nothing; Android animates the
        /// view's alpha to the value.
        /// </summary>
        public ViewPropertyAnimator Alpha(float value) => this;
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public void Start() { }
    }

    /// <summary>
    /// GlobalLayout is never raised here, since no layout pass runs; Android raises it after each
    /// layout.
    /// </summary>
    public sealed class ViewTreeObserver : Java.Lang.Object { public event EventHandler GlobalLayout; }

    // The window's decor view is the frame that holds the content (android:id/content).
    public class Window : Java.Lang.Object
    {
        private readonly Widget.FrameLayout m_Decor;
        public Window(Context context)
        {
            m_Decor = new Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
            m_Decor.DispatchAttachedToWindow();
        }
        public virtual WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public virtual View DecorView => m_Decor;
        public T FindViewById<T>(int id) where T : View => m_Decor.FindViewById<T>(id);
        public virtual View FindViewById(int id) => m_Decor.FindViewById(id);
        public bool RequestFeature([GeneratedEnum] WindowFeatures featureId) => false;
        public virtual void SetBackgroundDrawable(Graphics.Drawables.Drawable drawable) { }
        public virtual void SetFlags([GeneratedEnum] WindowManagerFlags flags, [GeneratedEnum] WindowManagerFlags mask) { }
        public virtual void SetLayout(int width, int height) { }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(0, 0) { }
        public float DimAmount { get; set; }
        public WindowManagerFlags Flags { get; set; }
    }

    public class View : Java.Lang.Object
    {
        private readonly Context m_Context;
        private ViewTreeObserver m_ViewTreeObserver;
        public View(Context context) { m_Context = context; }
        public View(Context context, Util.IAttributeSet attrs) { m_Context = context; }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { m_Context = Android.App.Application.Context; }
        public Context Context => m_Context;
        public virtual int Id { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; }
        public virtual bool Clickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual float Alpha { get; set; }
        public virtual string ContentDescription { get; set; }
        public virtual Graphics.Drawables.Drawable Background { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public Content.Res.Resources Resources => m_Context?.Resources;
        public ViewTreeObserver ViewTreeObserver => m_ViewTreeObserver ?? (m_ViewTreeObserver = new ViewTreeObserver());
        public IOnFocusChangeListener OnFocusChangeListener { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int ScrollX { get; set; }
        public int ScrollY { get; set; }
        /// <summary>
        /// Width and Height are always 0 here, since no layout runs; on Android they give the
        /// laid-out size.
        /// </summary>
        public int Width => 0;
        public int Height => 0;
        public int PaddingLeft => 0;
        public int PaddingTop => 0;
        public int PaddingRight => 0;
        public int PaddingBottom => 0;
        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;
        // Finds the view with this id in the tree below this one, as Android does.
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewById(int id) => FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        // A view is attached to the window once it stands in an activity's view tree.
        internal bool IsAttachedToWindow { get; private set; }
        internal virtual void DispatchAttachedToWindow()
        {
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }
        protected virtual void OnAttachedToWindow() { }
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator();
        public void GetWindowVisibleDisplayFrame(Graphics.Rect outRect) { }
        // The stand-in has no message loop: a posted action runs at once.
        public bool Post(Action action) { action(); return true; }
        /// <summary>
        /// The action is dropped and false is returned; Android queues it to run after the delay
        /// and returns true once it is queued.
        /// </summary>
        public bool PostDelayed(Action action, long delayMillis) => false;
        public bool RequestFocus() => false;
        public void Invalidate() { }
        protected virtual void OnDraw(Graphics.Canvas canvas) { }
        public virtual void ScrollTo(int x, int y) { }
        public virtual void SetBackgroundColor(Graphics.Color color) { }
        // A drawable resource stands as a frame animation that draws nothing.
        public virtual void SetBackgroundResource(int resid) { Background = new Graphics.Drawables.AnimationDrawable(); }
        public void SetBackgroundDrawable(Graphics.Drawables.Drawable background) { }
        private IOnClickListener m_OnClickListener;
        public virtual void SetOnClickListener(IOnClickListener l) => m_OnClickListener = l;
        // A tap on the view: its click listener and Click handlers run.
        public bool PerformClick()
        {
            m_OnClickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return m_OnClickListener != null || Click != null;
        }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
        public virtual InputMethods.IInputConnection OnCreateInputConnection(InputMethods.EditorInfo outAttrs) => null;

        public interface IOnClickListener { void OnClick(View v); }
        public interface IOnFocusChangeListener { void OnFocusChange(View v, bool hasFocus); }
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        private readonly System.Collections.Generic.List<View> m_Children = new System.Collections.Generic.List<View>();
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, Util.IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual int ChildCount => m_Children.Count;
        public virtual View GetChildAt(int index) => index >= 0 && index < m_Children.Count ? m_Children[index] : null;
        public virtual void AddView(View child)
        {
            m_Children.Add(child);
            child.Parent = this;
            if (IsAttachedToWindow)
                child.DispatchAttachedToWindow();
        }
        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var child in m_Children.ToArray())
                child.DispatchAttachedToWindow();
        }
        /// <summary>
        /// Removal clears Parent but leaves IsAttachedToWindow true, whereas Android detaches a
        /// removed child from its window.
        /// </summary>
        public virtual void RemoveView(View view)
        {
            if (m_Children.Remove(view))
                view.Parent = null;
        }
        public virtual void RemoveAllViews()
        {
            foreach (var child in m_Children)
                child.Parent = null;
            m_Children.Clear();
        }
        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in m_Children.ToArray())
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public LayoutParams(int width, int height) { }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class SurfaceView : View
    {
        private readonly SurfaceHolder m_Holder = new SurfaceHolder();
        public SurfaceView(Context context) : base(context) { }
        public virtual ISurfaceHolder Holder => m_Holder;
        // A surface that is never created: nothing is drawn on it.
        private sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            public Surface Surface => null;
            /// <summary>
            /// The callback is dropped, so SurfaceCreated, SurfaceChanged and SurfaceDestroyed
            /// never run, unlike on Android.
            /// </summary>
            public void AddCallback(ISurfaceHolderCallback callback) { }
            public void SetType([GeneratedEnum] SurfaceType type) { }
        }
    }

    public class TextureView : View
    {
        public TextureView(Context context) : base(context) { }
        public Graphics.SurfaceTexture SurfaceTexture { get; set; }
        public ISurfaceTextureListener SurfaceTextureListener { get; set; }
        public interface ISurfaceTextureListener
        {
            void OnSurfaceTextureAvailable(Graphics.SurfaceTexture surface, int width, int height);
            bool OnSurfaceTextureDestroyed(Graphics.SurfaceTexture surface);
            void OnSurfaceTextureSizeChanged(Graphics.SurfaceTexture surface, int width, int height);
            void OnSurfaceTextureUpdated(Graphics.SurfaceTexture surface);
        }
    }
}

namespace Android.Views.Animations { internal static class NamespaceMarker { } }

namespace Android.Views.InputMethods
{
    [Flags] public enum HideSoftInputFlags { ImplicitOnly = 1 }
    [Flags] public enum ShowFlags { Forced = 2 }
    [Flags] public enum ImeFlags { NoPersonalizedLearning = 16777216 }

    public interface IInputConnection : IJavaObject { }

    public class InputConnectionWrapper : Java.Lang.Object, IInputConnection
    {
        public InputConnectionWrapper(IInputConnection target, bool mutable) { }
        protected InputConnectionWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool DeleteSurroundingText(int beforeLength, int afterLength) => false;
    }

    public class EditorInfo : Java.Lang.Object { public ImeFlags ImeOptions; }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        public bool ShowSoftInput(View view, [GeneratedEnum] ShowFlags flags) => false;
        public void ToggleSoftInput([GeneratedEnum] ShowFlags showFlags, [GeneratedEnum] HideSoftInputFlags hideFlags) { }
    }
}

namespace Android.Text
{
    public interface IEditable : Java.Lang.ICharSequence { int Length(); Java.Lang.ICharSequence SubSequence(int start, int end); }

    /// <summary>
    /// Returns the editable with its text unchanged, while the real Replace swaps the range for the
    /// new text.
    /// </summary>
    public static class EditableExtensions { public static IEditable Replace(this IEditable self, int start, int end, string text) => self; }

    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs { }
}

namespace Android.Util
{
    public enum DisplayMetricsDensity { Low = 120, Medium = 160, High = 240, Xhigh = 320, Xxhigh = 480, Xxxhigh = 640 }

    public interface IAttributeSet : IJavaObject { }

    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetricsDensity DensityDpi => default;
        public int HeightPixels { get; set; }
        public int WidthPixels { get; set; }
    }

    /// <summary>
    /// Both methods write nothing and return 0; Android writes the message to the log and returns
    /// the number of bytes written.
    /// </summary>
    public static class Log { public static int Debug(string tag, string msg) => 0; public static int Error(string tag, string msg) => 0; }

    /// <summary>
    /// ComplexToDimensionPixelSize gives 0 for any data and metrics, while Android converts the
    /// dimension to pixels.
    /// </summary>
    public class TypedValue : Java.Lang.Object { public int Data; public static int ComplexToDimensionPixelSize(int data, DisplayMetrics metrics) => 0; }
}
