/*
 * Downloads PDF files through the system DownloadManager into a working-dog folder under the
 * public Documents directory, then checks for them or replaces them there. DownloadFile derives
 * the name key-rev.pdf from a PdfContainer and enqueues the download. FileExists and UpdateFile
 * look for that same name under the read directory, which is the absolute form of the relative
 * save directory passed to the download request. UpdateFile deletes an existing copy before
 * downloading it again.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Java.Lang;
using Quatetro.Services.Network.Download;
using Quatetro.Utils;
using Quatetro.ViewModels.WebPdf;

namespace Quatetro.Droid.Services
{
    public class DownloadService : IDownloadService
    {
        private const string FOLDER_NAME = "working-dog";

        public static Java.IO.File SaveDirectorypath
        {
            get
            {
                // DirectoryDocuments is the directory type name, so this yields
                // Documents/working-dog as a relative path, the form
                // SetDestinationInExternalPublicDir takes as its directory argument.
                var directoryPath = new Java.IO.File(Android.OS.Environment.DirectoryDocuments, FOLDER_NAME);
                directoryPath.Mkdirs();
                return directoryPath;
            }
        }

        public static Java.IO.File ReadDirectorypath
        {
            get
            {
                // Resolves the same folder to an absolute path in external storage and creates it
                // when missing, so file checks look in a real directory.
                var directoryPath = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), FOLDER_NAME);
                directoryPath.Mkdirs();
                return directoryPath;
            }
        }

        public string GetSaveDirectory() => SaveDirectorypath.Path;

        public string GetReadDirectory() => ReadDirectorypath.Path;

        public async Task<string> DownloadFile(PdfContainer item)
        {
            string name = CombineFileName(item.Key, item.Rev);
            return await DownloadFile(item.Key, item.Rev, item.BaseEntity.Uri, name);
        }

        Task<string> DownloadFile(string key, string rev, string uri, string filename)
        {
            // Runs on a pool thread and finishes once the request is queued. The download itself
            // continues in the system afterwards, so a returned name does not mean the file is
            // present yet.
            return Task.Run(() =>
            {
                try
                {
                    var request = new DownloadManager.Request(Android.Net.Uri.Parse(uri));
                    request.SetDestinationInExternalPublicDir(GetSaveDirectory(), filename);
                    request.AllowScanningByMediaScanner();
                    // Keeps the notification visible while downloading and after the download
                    // completes.
                    request.SetNotificationVisibility(Android.App.DownloadVisibility.VisibleNotifyCompleted);
                    var manager = (DownloadManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.DownloadService);
                    manager.Enqueue(request);//ダウンロード

                    return filename;
                }
                catch (System.Exception e)
                {
                    // Any failure while building or queuing the request faults the task, with the
                    // cause kept as the inner exception.
                    throw new System.Exception("Download", e);
                }
            });
        }

        /// <summary>
        /// For example, key A12 and rev 3 give A12-3.pdf.
        /// </summary>
        public string CombineFileName(string name, string rev) => string.Format(name + "-" + rev + ".pdf");

        public bool FileExists(PdfContainer item)
        {
            string file = CombineFileName(item.Key, item.Rev);
            // GetFileName keeps only the last path segment of the combined name before it is
            // joined to the read directory.
            return File.Exists(Path.Combine(GetReadDirectory(), Path.GetFileName(file)));
        }

        public void SetPdfContainer(PdfContainer item)
        {
        }

        public async Task<string> UpdateFile(PdfContainer item)
        {
            bool isDelete = false;
            string filename = string.Empty;
            // With no local copy, nothing is deleted or downloaded and the empty string is
            // returned.
            if (FileExists(item))
            {
                //See https://bugzilla.xamarin.com/show_bug.cgi?id=1388
                string file = CombineFileName(item.Key, item.Rev);
                System.IO.FileInfo t = new System.IO.FileInfo(Path.Combine(GetReadDirectory(), Path.GetFileName(file)));
                //See https://msdn.microsoft.com/ja-jp/library/system.io.path.combine%28v=vs.110%29.aspx
                try
                {
                    t.Delete();
                    isDelete = true;
                }
                catch (System.IO.IOException)
                {
                    // A delete that fails with IOException surfaces as FileNotFoundException, and
                    // no download is attempted.
                    throw new System.IO.FileNotFoundException();
                }
            }
            if (isDelete)
            {
                try
                {
                    filename = await DownloadFile(item);
                }
                catch
                {
                    // Any download failure is rethrown as FileLoadException without the original
                    // exception.
                    throw new System.IO.FileLoadException();
                }
            }

            // Returns the file name only, not the full path.
            return filename;
        }
    }
}
