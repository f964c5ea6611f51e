// Stand-in for Xamarin.Android.Support.Design (Android.Support.Design.Widget): plain signatures so the app compiles; the host is not rebuilt.
using System;
using Android.Content;
using Android.Views;

namespace Android.Support.Design.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public bool IsPointInChildBounds(View child, int x, int y) => false;
    }

    public class FloatingActionButton : global::Android.Widget.ImageView { public FloatingActionButton(Context context) : base(context) { } }

    public class TextInputEditText : global::Android.Widget.EditText
    {
        public TextInputEditText(Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TabLayout : global::Android.Widget.HorizontalScrollView
    {
        public TabLayout(Context context) : base(context) { }
        public int SelectedTabPosition => 0;
        public int TabCount => 0;
        public void AddTab(Tab tab) { }
        public Tab GetTabAt(int index) => null;
        public Tab NewTab() => null;
        public void SetOnTabSelectedListener(IOnTabSelectedListener listener) { }

        public sealed class Tab : Java.Lang.Object
        {
            public string Text => null;
            public void Select() { }
            public Tab SetCustomView(View view) => this;
            public Tab SetText(string text) => this;
        }

        public interface IOnTabSelectedListener
        {
            void OnTabReselected(Tab tab);
            void OnTabSelected(Tab tab);
            void OnTabUnselected(Tab tab);
        }
    }
}
