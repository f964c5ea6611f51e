/*
 * Lets the user take a new photo or video with the camera, or pick one from storage, and then
 * turns the result into a file path. ListClicked launches the matching activity with a request
 * code from ActivityResult. The hosting activity must pass its result on to HandleOnActivityResult
 * on this same instance, because a camera result is read from the target URI stored beforehand.
 * The static helpers map content, document and file URIs to file system paths through the content
 * resolver.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Database;
using Java.IO;
using Joker.Droid.Dialog;
using Joker.Droid.Extensions;
using Joker;
using MvvmCross;
using MvvmCross.Logging;


namespace Quatetro.Droid.Dialog
{
    public class MediaPickerDialog : CommonDialog
    {
        /// <summary>
        /// Request codes passed to StartActivityForResult and compared again in
        /// HandleOnActivityResult.
        /// </summary>
        public enum ActivityResult
        {
            PICK_FROM_CAMERA = 1,
            PICK_FROM_FILE = 2
        }

        /// <summary>
        /// Values match the item positions in the list built by OnCreateDialog.
        /// </summary>
        private enum DialogOption
        {
            FromCamera = 0, FromSDCard = 1
        }

        /// <summary>
        /// For the camera this is the file the capture is written to; for a pick it is the URI
        /// returned by the picker.
        /// </summary>
        private Android.Net.Uri mMediaCaptureUri;
    
        const int m_MaxMedia_Width = 800;
        const int m_MaxMedia_Height = 800;

        private bool m_AsImage;

        #region Dialog Creation

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            string[] items = { "from camera", "from local storage" };

            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Activity);
            builder.SetTitle("MediaPicker");
            // Index 0 is preselected, and choosing an item runs ListClicked at once, with no
            // confirm button.
            builder.SetSingleChoiceItems(items, 0, ListClicked);

            return builder.Create();
        }

    private Java.IO.File GetAlbumStorageDir()
     {
        Java.IO.File file = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "Working-Dog");
        // Mkdirs returns false when the directory already exists as well as when creation fails,
        // so this trace alone does not mean the directory is missing. The File is returned in
        // either case.
        if(!file.Mkdirs())
         {
            Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Album-Directory not created!");
         }
        return file;
      }

        #endregion

   public bool IsImage {
        get { return m_AsImage; }
        private set{ m_AsImage = value; }
    }

        void ListClicked(object sender, DialogClickEventArgs e)
        {
            if (e.Which == (int)DialogOption.FromCamera)
            {
                Intent captureIntent;
                // m_AsImage chooses still image or video capture. Ticks in the file name gives
                // each capture its own file in the pictures directory.
                if(m_AsImage)
                {
                    captureIntent = new Intent(MediaStore.ActionImageCapture);
                    Java.IO.File file = new Java.IO.File(GetAlbumStorageDir(), "image_" + DateTime.Now.Ticks + ".jpg");
                    mMediaCaptureUri = Android.Net.Uri.FromFile(file);
                }
                else
                {
                    captureIntent = new Intent(MediaStore.ActionVideoCapture);
                    Java.IO.File file = new Java.IO.File(GetAlbumStorageDir(), "video_" + DateTime.Now.Ticks + ".mp4");
                    mMediaCaptureUri = Android.Net.Uri.FromFile(file);
                }
                 try
                {
                    // ExtraOutput asks the camera app to save to the chosen file, which is why the
                    // result is later read from mMediaCaptureUri rather than from the returned
                    // intent.
                    captureIntent.PutExtra(Android.Provider.MediaStore.ExtraOutput, mMediaCaptureUri);
                    captureIntent.PutExtra("return-data", true);
                    Activity.StartActivityForResult(captureIntent, (int)ActivityResult.PICK_FROM_CAMERA);
                     Mvx.IoCProvider.Resolve<IMvxLog>().Trace("start camera");
                }
                catch (Exception ex)
                {
                    Mvx.IoCProvider.Resolve<IMvxLog>().Trace(ex.Message);
                }
                // The dialog is cancelled after launching, and also when starting the camera threw
                // and was only logged.
                Dialog.Cancel();

            }
            else
            {
                // Any item other than the camera one opens a chooser for ACTION_GET_CONTENT,
                // filtered by the image or video MIME type.
                Intent photoPicker = new Intent();
                if(m_AsImage)
                {
                    photoPicker.SetType("image/*");
                }
                else
                {
                    photoPicker.SetType("video/*");
                }
                
                photoPicker.SetAction(Intent.ActionGetContent);
                Activity.StartActivityForResult(Intent.CreateChooser(photoPicker, "complete action"), (int)ActivityResult.PICK_FROM_FILE);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("start library");
                Dialog.Cancel();
            }
        }

        /// <summary>
        /// Shows the dialog and records whether images or videos are wanted; m_AsImage is read when
        /// an item is clicked.
        /// </summary>
        public void Show(Android.Support.V4.App.FragmentManager manager, string tag, bool asImage)
        {
            Show(manager, tag);
            m_AsImage = asImage;
        }

        public string HandleOnActivityResult(Activity activity, int requestCode, Result resultCode, Intent data)
        {
            // A cancelled or failed activity yields null.
            if (resultCode != Result.Ok)
            {
                return null;
            }

            // Stays empty for request codes other than the two in ActivityResult.
            string uriResult = "";
            if (requestCode == (int)ActivityResult.PICK_FROM_FILE)
            {
                if (data == null || data.Data == null)
                    return null;
                mMediaCaptureUri = data.Data;
                // GetPath tries to resolve the picked URI to a real path; if it cannot, the URI's
                // own path is used instead.
                uriResult = MediaPickerDialog.GetPath(activity, mMediaCaptureUri); 
                if(uriResult == null)
                    uriResult = mMediaCaptureUri.Path;
            }
            if (requestCode == (int)ActivityResult.PICK_FROM_CAMERA)
            {
                uriResult = mMediaCaptureUri.Path;
            }

            return uriResult;
        }

        #region ContentProvider

        /**
         * Get the value of the data column for this Uri. This is useful for
         * MediaStore Uris, and other file-based ContentProviders.
         *
         * @param context The context.
         * @param uri The Uri to query.
         * @param selection (Optional) Filter used in the query.
         * @param selectionArgs (Optional) Selection arguments used in the query.
         * @return The value of the _data column, which is typically a file path.
         */
        public static string GetDataColumn(Context context, Android.Net.Uri uri, string selection,
                                            string[] selectionArgs)
        {

            ICursor cursor = null;
            string column = "_data";
            string[] projection = { column };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs,
                        null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                // The cursor is closed here even when a value was returned from inside the try
                // block.
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }


        /**
         * @param uri The Uri to check.
         * @return Whether the Uri authority is DownloadsProvider.
         */
        public static bool IsDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        /**
         * @param uri The Uri to check.
         * @return Whether the Uri authority is ExternalStorageProvider.
         */
        public static bool IsExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        /**
         * @param uri The Uri to check.
         * @return Whether the Uri authority is MediaProvider.
         */
        public static bool IsMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// Reads the image data column of the first row of a managed query. It returns null for a
        /// null activity or URI, or when the query returns no rows.
        /// </summary>
        public static string GetRealPathFromURI(Android.App.Activity activity, Android.Net.Uri contentUri)
        {
                string[] proj = { Android.Provider.MediaStore.Images.ImageColumns.Data };
                if (activity == null || contentUri == null)
                {
                        return null;
                    
                }
                ICursor cursor = activity.ManagedQuery(contentUri, proj, null, null, null);
                if (cursor != null && cursor.Count > 0)
                {
                    int column_index = cursor.GetColumnIndexOrThrow(Android.Provider.MediaStore.Images.ImageColumns.Data);
                    cursor.MoveToFirst();
                    return cursor.GetString(column_index);
                }
                else
                {
                    return null;
                }
                 
        }

        /// <summary>
        /// Resolves a URI to a file path according to its kind. Document URIs are resolved by
        /// provider authority, other content URIs by querying the _data column, and file URIs by
        /// their path; anything else gives null. A document URI from an unknown provider also ends
        /// in null.
        /// </summary>
        public static string GetPath(Context context, Android.Net.Uri uri) {

         string path = null;

         // DocumentProvider
         if (DocumentsContract.IsDocumentUri(context, uri)) {
             // ExternalStorageProvider
             if (IsExternalStorageDocument(uri)) {
                 // The document id has the form volume:relative path, so primary:DCIM/a.jpg
                 // becomes the external storage directory plus /DCIM/a.jpg. Any non-primary volume
                 // returns null.
                 string[] parts = DocumentsContract.GetDocumentId(uri).Split(':');
                 string type = parts[0];

                 if ("primary".Equals(type, StringComparison.CurrentCultureIgnoreCase)) {
                     path = string.Concat(Android.OS.Environment.ExternalStorageDirectory, "/", parts[1]);
                     return path;
                 }
                 else {
                     return null;
                 }
             }

             // DownloadsProvider
             else if (IsDownloadsDocument(uri)) {
                 string id = DocumentsContract.GetDocumentId(uri);
                 // For downloads the document id is usually a numeric row id; an id that is not
                 // numeric yields null.
                 long rowId;
                 if (!long.TryParse(id, out rowId))
                     return null;
                 Android.Net.Uri contentUri = ContentUris.WithAppendedId(Android.Net.Uri.Parse("content://downloads/public_downloads"), rowId);
                 path = MediaPickerDialog.GetDataColumn(context, contentUri, null, null);
                 return path;
             }
                
             // MediaProvider
             else if (IsMediaDocument(uri)) {
                 // Here the id has the form type:row id, so image:42 selects the external images
                 // table and looks up the row whose _id is 42.
                 string[] parts = DocumentsContract.GetDocumentId(uri).Split(':');    
                 string type = parts[0];

                 Android.Net.Uri contentUri = null;
                 if ("image".Equals(type)) {
                     contentUri = MediaStore.Images.Media.ExternalContentUri;
                 }
                 else if ("video".Equals(type)) {
                     contentUri = MediaStore.Video.Media.ExternalContentUri;
                 } 
                 else if ("audio".Equals(type)) {
                     contentUri = MediaStore.Audio.Media.ExternalContentUri;
                 }

                 string selection = "_id=?";
                 string[] selectionArgs = new string[] { parts[1] };
                    path = GetDataColumn(context, contentUri, selection, selectionArgs);
                    return path;
                }
            }
            // MediaStore (and general)
            else if ("content".Equals(uri.Scheme, StringComparison.CurrentCultureIgnoreCase)) {

                // A content URI that is not a document URI, such as one from MediaStore, is
                // queried for its _data column directly.
                path = GetDataColumn(context, uri, null, null);
                return path;
            }
            // File
            else if ("file".Equals(uri.Scheme, StringComparison.CurrentCultureIgnoreCase)) {
                return uri.Path;
               
            }
                
            return null;
        }
        #endregion
    }
}
