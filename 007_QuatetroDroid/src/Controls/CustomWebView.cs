using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;

namespace Quatetro.Droid.Controls
{
    /// <summary>
    /// Web view of the registration form. A touch moves the focus into the page, so the soft
    /// keyboard opens for its input fields even when another view of the screen held the focus.
    /// </summary>
    [Register("quatetro.droid.controls.CustomWebView")]
    public class CustomWebView : WebView
    {
        public CustomWebView(Context context) : base(context)
        {
        }

        public CustomWebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CustomWebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e != null && (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up))
            {
                RequestFocus();
            }
            return base.OnTouchEvent(e);
        }
    }
}
