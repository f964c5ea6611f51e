// Stand-in for Xamarin.Android (Mono.Android) Android.Widget/Webkit: plain widgets (web views keep their settings and client, nothing is rendered); the host is not rebuilt.
using System;
using System.Collections;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Declares widgets and web views as plain views whose tree and click handling come from the
    /// view base classes. Most setters and actions here do nothing, and most queries give zero,
    /// false or null. WebView keeps its settings object and the last client set. AdapterView raises
    /// ItemClick only through PerformItemClick.
    /// </summary>
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ScrollState { Idle = 0 }
    public enum ToastLength { Short = 0 }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Setting Text stores the string but never raises TextChanged, which Android raises on
        /// each change.
        /// </summary>
        public virtual string Text { get; set; }
        public virtual string Hint { get; set; }
        public virtual float TextSize { get; set; }
        public event EventHandler<Text.TextChangedEventArgs> TextChanged;
        /// <summary>
        /// SetText drops its text and leaves Text unchanged, while on Android it sets the shown
        /// text.
        /// </summary>
        public void SetText(string text, BufferType type) { }
        public void SetTextColor(Content.Res.ColorStateList colors) { }
        /// <summary>
        /// The watcher is dropped and never called; Android calls it on every text change.
        /// </summary>
        public void AddTextChangedListener(Text.ITextWatcher watcher) { }
        public sealed class BufferType : Java.Lang.Object { public static BufferType Normal => null; }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SetSelection(int index) { }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IListAdapter Adapter { get; set; }
        public void ShowDropDown() { }
        public virtual void PerformCompletion() { }
        protected virtual void ReplaceText(Java.Lang.ICharSequence text) { }
    }

    public class MultiAutoCompleteTextView : AutoCompleteTextView
    {
        public MultiAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected MultiAutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public interface ITokenizer : IJavaObject
        {
            int FindTokenEnd(Java.Lang.ICharSequence text, int cursor);
            int FindTokenStart(Java.Lang.ICharSequence text, int cursor);
            Java.Lang.ICharSequence TerminateTokenFormatted(Java.Lang.ICharSequence text);
        }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public abstract class CompoundButton : Button
    {
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool Checked { get; set; }
        public virtual void SetButtonDrawable(Graphics.Drawables.Drawable drawable) { }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SetColorFilter(Graphics.Color color, Graphics.PorterDuff.Mode mode) { }
        public virtual void SetImageDrawable(Graphics.Drawables.Drawable drawable) { }
        public virtual void SetImageResource(int resId) { }
        public virtual void SetScaleType(ScaleType scaleType) { }
        public sealed class ScaleType : Java.Lang.Object { public static ScaleType CenterCrop => null; public static ScaleType FitCenter => null; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public virtual int Max { get; set; }
        public virtual int Progress { get; set; }
        /// <summary>
        /// Progress is left unchanged here; Android adds diff to it.
        /// </summary>
        public void IncrementProgressBy(int diff) { }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) { }
        public interface IOnSeekBarChangeListener
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual Orientation Orientation { get; set; }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public bool SmoothScrollingEnabled { get; set; }
        public void SmoothScrollTo(int x, int y) { }
    }

    public class HorizontalScrollView : FrameLayout { public HorizontalScrollView(Context context) : base(context) { } }

    public interface IListAdapter : IJavaObject { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual int GetItemViewType(int position) => 0;
        public virtual int ViewTypeCount => 1;
        public virtual bool IsEnabled(int position) => true;
        public virtual void NotifyDataSetChanged() { }
    }

    public class ArrayAdapter : BaseAdapter
    {
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects) { }
        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Context is always null here, even though the constructor takes one, unlike the real
        /// adapter.
        /// </summary>
        public Context Context => null;
        /// <summary>
        /// The list passed in is dropped, so Count is 0 and GetItem and GetView give null; the real
        /// adapter serves the items from that list.
        /// </summary>
        public override int Count => 0;
        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => null;
    }

    public abstract class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }
        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        public AbsListView(Context context) : base(context) { }
        public AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SetOnScrollListener(IOnScrollListener l) { }
        public virtual void SmoothScrollToPosition(int position) { }
        public virtual void SmoothScrollToPosition(int position, int boundPosition) { }
        public virtual void SmoothScrollToPositionFromTop(int position, int offset) { }
        public virtual void SmoothScrollToPositionFromTop(int position, int offset, int duration) { }
        public virtual OS.IParcelable OnSaveInstanceState() => null;
        public virtual void OnRestoreInstanceState(OS.IParcelable state) { }
        public interface IOnScrollListener
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState);
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Both counts stay 0 because AddHeaderView and AddFooterView drop their view, while
        /// Android counts each added view.
        /// </summary>
        public virtual int HeaderViewsCount => 0;
        public virtual int FooterViewsCount => 0;
        public virtual void AddHeaderView(View v) { }
        public virtual void AddFooterView(View v) { }
        public class FixedViewInfo : Java.Lang.Object
        {
            public FixedViewInfo(ListView owner) { }
            public Java.Lang.Object Data;
            public bool IsSelectable;
            public View View;
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected GridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual IListAdapter Adapter { get; set; }
        public virtual int NumColumns { get; set; }
    }

    public class ExpandableListView : ListView
    {
        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ExpandableListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// No group state is kept: ExpandGroup, CollapseGroup and IsGroupExpanded all give false,
        /// whereas Android tracks which groups are open.
        /// </summary>
        public bool ExpandGroup(int groupPos) => false;
        public bool CollapseGroup(int groupPos) => false;
        public bool IsGroupExpanded(int groupPosition) => false;
    }

    public class Toast : Java.Lang.Object
    {
        /// <summary>
        /// MakeText always returns null here, so a chained MakeText(...).Show() throws
        /// NullReferenceException; on Android it returns a toast.
        /// </summary>
        public static Toast MakeText(Context context, string text, [GeneratedEnum] ToastLength duration) => null;
        public virtual void Show() { }
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
        public interface IMediaPlayerControl
        {
            bool IsPlaying { get; }
            void Pause();
            void Start();
        }
    }
}

namespace Android.Webkit
{
    public interface IValueCallback : IJavaObject { void OnReceiveValue(Java.Lang.Object value); }

    public abstract class WebSettings : Java.Lang.Object
    {
        public abstract bool AllowFileAccess { get; set; }
        public abstract bool AllowFileAccessFromFileURLs { get; set; }
        public abstract bool AllowUniversalAccessFromFileURLs { get; set; }
        public abstract bool BuiltInZoomControls { get; set; }
        public abstract ZoomDensity DefaultZoom { get; set; }
        public abstract bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public abstract bool JavaScriptEnabled { get; set; }
        public abstract bool LoadWithOverviewMode { get; set; }
        public abstract bool UseWideViewPort { get; set; }
        public abstract string UserAgentString { get; set; }
        public abstract void SetSupportZoom(bool support);
        public sealed class ZoomDensity : Java.Lang.Object { public static ZoomDensity Far { get; } = new ZoomDensity(); }
    }

    public interface IWebResourceRequest : IJavaObject { Net.Uri Url { get; } }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }
        protected WebViewClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public WebChromeClient() { }
        protected WebChromeClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;
        public abstract class FileChooserParams : Java.Lang.Object { public abstract string[] GetAcceptTypes(); }
    }

    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        private readonly WebSettings m_Settings = new PlainWebSettings();
        public virtual WebSettings Settings => m_Settings;
        public WebViewClient WebViewClient { get; private set; } = new WebViewClient();
        public virtual void SetWebViewClient(WebViewClient client) => WebViewClient = client;
        /// <summary>
        /// The chrome client is dropped, so OnShowFileChooser is never called, unlike on Android.
        /// </summary>
        public virtual void SetWebChromeClient(WebChromeClient client) { }
        /// <summary>
        /// Nothing is loaded, and the client's ShouldOverrideUrlLoading is never asked, while
        /// Android loads the page.
        /// </summary>
        public virtual void LoadUrl(string url) { }

        // The settings keep what the app sets; the page is not rendered.
        private sealed class PlainWebSettings : WebSettings
        {
            public override bool AllowFileAccess { get; set; }
            public override bool AllowFileAccessFromFileURLs { get; set; }
            public override bool AllowUniversalAccessFromFileURLs { get; set; }
            public override bool BuiltInZoomControls { get; set; }
            public override ZoomDensity DefaultZoom { get; set; }
            public override bool JavaScriptCanOpenWindowsAutomatically { get; set; }
            public override bool JavaScriptEnabled { get; set; }
            public override bool LoadWithOverviewMode { get; set; }
            public override bool UseWideViewPort { get; set; }
            /// <summary>
            /// The user agent starts as this fixed string, while Android builds it from the device
            /// and WebView.
            /// </summary>
            public override string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 5.0)";
            public override void SetSupportZoom(bool support) { }
        }
    }
}
