using System;
using System.Globalization;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Webkit;
using Java.Interop;
using Quatetro.Droid.Views;

namespace Quatetro.Droid.Controls
{
    /// <summary>
    /// Opens the file chooser for the registration form's picture upload. The pending callback
    /// and the camera file path are kept in RegisterView, whose OnActivityResult answers the page
    /// with the picked file.
    /// </summary>
    internal class InternalWebChromeClient : WebChromeClient
    {
        /// <summary>
        /// Must match the request code RegisterView.OnActivityResult accepts.
        /// </summary>
        private const int FileChooserRequestCode = 1;

        private readonly RegisterView m_View;

        public InternalWebChromeClient(RegisterView view)
        {
            m_View = view;
        }

        protected InternalWebChromeClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Android 5 and later: offers the camera and the gallery in one chooser.
        /// </summary>
        public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            // The web view opens no further chooser until the previous callback is answered, so
            // an unanswered one is released with null first.
            if (m_View.m_UMA != null)
            {
                m_View.m_UMA.OnReceiveValue(null);
            }
            m_View.m_UMA = filePathCallback;
            m_View.m_CM = null;

            Intent takePictureIntent = CreateCameraIntent();

            var contentSelectionIntent = new Intent(Intent.ActionGetContent);
            contentSelectionIntent.AddCategory(Intent.CategoryOpenable);
            contentSelectionIntent.SetType("image/*");

            IParcelable[] initialIntents = takePictureIntent != null ? new IParcelable[] { takePictureIntent } : new IParcelable[0];

            var chooserIntent = Intent.CreateChooser(contentSelectionIntent, "Image Chooser");
            chooserIntent.PutExtra(Intent.ExtraInitialIntents, initialIntents);
            m_View.StartActivityForResult(chooserIntent, FileChooserRequestCode);
            return true;
        }

        /// <summary>
        /// Android 4.1 to 4.4 call this hidden method instead; only the gallery is offered.
        /// </summary>
        [Export("openFileChooser")]
        public void OpenFileChooser(IValueCallback uploadMsg, string acceptType, string capture)
        {
            m_View.m_UM = uploadMsg;

            var intent = new Intent(Intent.ActionGetContent);
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType(string.IsNullOrEmpty(acceptType) ? "image/*" : acceptType);
            m_View.StartActivityForResult(Intent.CreateChooser(intent, "File Chooser"), FileChooserRequestCode);
        }

        /// <summary>
        /// A capture intent writing to a new file in the pictures folder, or null when no camera
        /// app is installed or the folder is unavailable. The file's URI is stored in m_CM,
        /// because the camera returns no data and RegisterView then reads the path from there.
        /// </summary>
        private Intent CreateCameraIntent()
        {
            var takePictureIntent = new Intent(MediaStore.ActionImageCapture);
            if (takePictureIntent.ResolveActivity(m_View.PackageManager) == null)
            {
                return null;
            }

            var storageDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures);
            if (storageDir == null)
            {
                return null;
            }
            storageDir.Mkdirs();

            string fileName = "img_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".jpg";
            var photoFile = new Java.IO.File(storageDir, fileName);

            m_View.m_CM = "file:" + photoFile.Path;
            takePictureIntent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(photoFile));
            return takePictureIntent;
        }
    }
}
