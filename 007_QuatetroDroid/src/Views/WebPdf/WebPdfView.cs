using System.IO;
using Android.App;
using Android.OS;
using Android.Webkit;
using Quatetro.ViewModels.WebPdf;

namespace Quatetro.Droid.Views.WebPdf
{
    /// <summary>
    /// A downloaded rule book, shown from the download folder in a zoomable web view.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class WebPdfView : PawMenuBaseView<WebPdfViewModel>
    {
        public WebPdfView() : base(Resource.Layout.web_pdf_view)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            WebView webView = FindViewById<WebView>(Resource.Id.WebPdfWebView);
            webView.Settings.AllowFileAccess = true;
            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.SetSupportZoom(true);

            // FileName is the file's name only; the download service keeps it in its folder.
            webView.LoadUrl("file://" + Path.Combine(Services.DownloadService.ReadDirectorypath.Path, ViewModel.FileName));
        }
    }
}
