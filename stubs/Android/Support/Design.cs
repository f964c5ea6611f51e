// Stand-in for Xamarin.Android.Support.Design (Android.Support.Design.Widget): plain widgets, tabs that tell their listener; the host is not rebuilt.
using System;
using Android.Content;
using Android.Views;

namespace Android.Support.Design.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        /// <summary>
        /// Always false here; the library tests whether the point lies within the child's bounds.
        /// </summary>
        public bool IsPointInChildBounds(View child, int x, int y) => false;
    }

    public class FloatingActionButton : global::Android.Widget.ImageView { public FloatingActionButton(Context context) : base(context) { } }

    public class TextInputEditText : global::Android.Widget.EditText
    {
        public TextInputEditText(Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }

    // Tabs whose views are the children of its first child (the tab strip); the first tab added is
    // selected, and selecting a tab tells the listener, as on Android.
    public class TabLayout : global::Android.Widget.HorizontalScrollView
    {
        private readonly System.Collections.Generic.List<Tab> m_Tabs = new System.Collections.Generic.List<Tab>();
        private readonly global::Android.Widget.LinearLayout m_Strip;
        private IOnTabSelectedListener m_Listener;
        public TabLayout(Context context) : base(context)
        {
            m_Strip = new global::Android.Widget.LinearLayout(context);
            AddView(m_Strip);
        }
        public int SelectedTabPosition { get; private set; } = -1;
        public int TabCount => m_Tabs.Count;
        public void AddTab(Tab tab)
        {
            m_Tabs.Add(tab);
            var tabView = new global::Android.Widget.LinearLayout(Context);
            if (tab.CustomView != null)
                tabView.AddView(tab.CustomView);
            m_Strip.AddView(tabView);
            // The first tab becomes selected without a call to the listener, which the library
            // would notify.
            if (SelectedTabPosition < 0)
                SelectedTabPosition = 0;
        }
        public Tab GetTabAt(int index) => index >= 0 && index < m_Tabs.Count ? m_Tabs[index] : null;
        public Tab NewTab() => new Tab(this);
        public void SetOnTabSelectedListener(IOnTabSelectedListener listener) => m_Listener = listener;

        internal void Select(Tab tab)
        {
            var previous = GetTabAt(SelectedTabPosition);
            if (previous == tab)
            {
                m_Listener?.OnTabReselected(tab);
                return;
            }
            SelectedTabPosition = m_Tabs.IndexOf(tab);
            if (previous != null)
                m_Listener?.OnTabUnselected(previous);
            m_Listener?.OnTabSelected(tab);
        }

        public sealed class Tab : Java.Lang.Object
        {
            private readonly TabLayout m_Parent;
            internal Tab(TabLayout parent) { m_Parent = parent; }
            public string Text { get; private set; }
            internal View CustomView { get; private set; }
            public void Select() => m_Parent.Select(this);
            public Tab SetCustomView(View view) { CustomView = view; return this; }
            /// <summary>
            /// The text is only stored; the library shows it in the tab.
            /// </summary>
            public Tab SetText(string text) { Text = text; return this; }
        }

        public interface IOnTabSelectedListener
        {
            void OnTabReselected(Tab tab);
            void OnTabSelected(Tab tab);
            void OnTabUnselected(Tab tab);
        }
    }
}
