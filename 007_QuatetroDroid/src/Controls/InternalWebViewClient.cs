using System;
using Android.Runtime;
using Android.Webkit;

namespace Quatetro.Droid.Controls
{
    /// <summary>
    /// Hands every link the page opens to UrlClicked instead of letting the web view follow it.
    /// With no subscriber the web view loads the link itself.
    /// </summary>
    public class InternalWebViewClient : WebViewClient
    {
        public class UrlEventArgs : EventArgs
        {
            public UrlEventArgs(string url)
            {
                Url = url;
            }

            public string Url { get; }
        }

        public event EventHandler<UrlEventArgs> UrlClicked;

        public InternalWebViewClient()
        {
        }

        protected InternalWebViewClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Called before Android 7. Returns true when a subscriber took the link, so the web view
        /// does not load it as well.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            var handler = UrlClicked;
            if (handler == null || url == null)
            {
                return false;
            }
            handler(this, new UrlEventArgs(url));
            return true;
        }

        /// <summary>
        /// Called from Android 7 on; the request's URL takes the same path as above.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return ShouldOverrideUrlLoading(view, request?.Url?.ToString());
        }
    }
}
