/*
 * Shows a pedigree in a landscape web view whose link clicks are routed through an
 * InternalWebViewClient. OnCreate attaches two UrlClicked handlers: the named one opens portal
 * links with an external view intent, and the lambda passes every clicked URL to
 * IHandleUrlService. Both run for each click, in the order they were added.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Quatetro.Droid.Controls;
using Quatetro.Services;
using Quatetro.ViewModels.Animals;
using System;

namespace Quatetro.Droid.Views.Pedigree
{
    [Activity(NoHistory = false, ScreenOrientation = ScreenOrientation.Landscape)]
    class PedigreeView : PawMenuBaseView<PedigreeViewModel>
    {
        public PedigreeView() : base(Resource.Layout.PedigreeView)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            WebView webView = this.FindViewById<WebView>(Resource.Id.PedigreeWebView);
            var client = new InternalWebViewClient();  // InternalWebViewClient is an extension of WebViewClient
            client.UrlClicked += UrlEventHandler;
            webView.SetWebViewClient(client);

            // Runs after UrlEventHandler for the same click, portal links included.
            client.UrlClicked += (sender, e) =>
            {
                MvvmCross.Mvx.IoCProvider.Resolve<IHandleUrlService>().NavigateToRequestedUrl(new Uri(e.Url));
            };

            // Overview mode with a wide viewport starts the page fitted to the screen width; zoom
            // support and built-in controls let the user enlarge it.
            webView.Settings.LoadWithOverviewMode = true;
            webView.Settings.UseWideViewPort = true;
            webView.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
            webView.Settings.SetSupportZoom(true);
            webView.Settings.BuiltInZoomControls = true;
        }

        private void UrlEventHandler(object sender, InternalWebViewClient.UrlEventArgs e)
        {
            // open links from pedigree directly inside a browser
            if (e.Url.Contains(".portal."))
            {
                // Uses the current top activity as context for a view intent, so Android chooses
                // the app that handles the link.
                var context = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity;
                var uri = Android.Net.Uri.Parse(e.Url);
                var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                context.StartActivity(intent);
            }
        }
    }
}
