/*
 * Starts camera, gallery and video intents and turns the returned intents into file paths. Each
 * Take or Pick method launches an activity for result with the caller's request code, and logs and
 * returns when the device lacks support. The activity later passes the result intent to one of the
 * Handle methods. These copy the chosen file into DCIM/working-dog or the app's personal folder
 * and hand the new path to a callback, or collect the paths from the album picker.
 * RotateImage_FromPath rewrites a JPEG upright from its EXIF tag, and the FFmpeg helpers cut a
 * video clip.
 */
using System;
using Android.App;
using Android.Media;
using Android.Graphics;
using System.IO;
using Android.Content;
using Xamarin.Media;
using System.Threading.Tasks;
using MvvmCross;
using System.Linq;
using MvvmCross.Logging;
using Quatetro.Droid.Utils.Media;
using Android.Database;
using Android.OS;
using Android.Provider;
using Uri = Android.Net.Uri;
using Path = System.IO.Path;
using Environment = Android.OS.Environment;
using System.Collections;
using System.Collections.Generic;

namespace Quatetro.Droid.Utils
{
    public static class MediaUtils
    {
        /// <summary>
        /// Subfolder of the public DCIM directory that HandlePublicMediaPath and its native variant
        /// copy into.
        /// </summary>
        public const string FOLDER_NAME = "working-dog";

        public static void TakePhoto(Activity context, int requestCode)
        {
            var picker = new MediaPicker(context);

            // Needs both a camera and photo support; without them nothing is launched, so the
            // caller's activity gets no result.
            if (!picker.IsCameraAvailable || !picker.PhotosSupported)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace($"No camera or no photos supported!");
                return;
            }

            // Asks the camera UI to open with the rear camera.
            var mediaStorageOptions = new StoreCameraMediaOptions
            {
                DefaultCamera = CameraDevice.Rear
            };

            var intent = picker.GetTakePhotoUI(mediaStorageOptions);
            context.StartActivityForResult(intent, requestCode);
        }

        public static void PickPhoto(Activity context, int requestCode)
        {
            var picker = new MediaPicker(context);

            if (!picker.PhotosSupported)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace($"No photos supported!");
                return;
            }

            var intent = picker.GetPickPhotoUI();
            context.StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// No support check is made; the album activity returns its picks under
        /// INTENT_EXTRA_IMAGES, which HandleMultiplePaths reads.
        /// </summary>
        public static void PickMultiplePhotos(Activity context, int requestCode)
        {
            var intent = new Intent(context, typeof(AlbumSelectActivity));
            context.StartActivityForResult(intent, requestCode);
        }

        public static void PickVideo(Activity context, int requestCode)
        {
            var picker = new MediaPicker(context);

            if (!picker.VideosSupported)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace($"No videos supported!");
                return;
            }

            var intent = picker.GetPickVideoUI();
            context.StartActivityForResult(intent, requestCode);
        }

        public static void TakeVideo(Activity context, int requestCode)
        {
            var intent = new Intent(MediaStore.ActionVideoCapture);

            // ResolveActivity returns null when no installed app handles video capture, so the
            // intent is only sent when one does.
            if (intent.ResolveActivity(context.PackageManager) != null)
            {
                intent.PutExtra(MediaStore.ExtraVideoQuality, 1); // the quality of the video, where 0 is low and 1 is high
                context.StartActivityForResult(intent, requestCode);
            }
            else
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace($"No camera or no videos supported!");
            }
        }

        public static void HandlePublicMediaPath_Native(Activity context, Intent data, Action<string> callback)
        {
            // Tried first as a direct file path; for a content URI this path may not name a real
            // file, so the MediaStore lookup below is the fallback.
            string filePath = data.Data.Path;

            if (!File.Exists(filePath))
            {
                filePath = GetRealPathForUri(context, data.Data);
            }

            // Null when the lookup found no cursor or no row; the callback is then never called.
            if (filePath == null)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace($"no file path for media uri");
                return;
            }

            Java.IO.File folder = new Java.IO.File(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDcim), FOLDER_NAME);
            // Creates the folder and any missing parents; a folder that already exists is not an
            // error.
            folder.Mkdirs();

            // Only the file name is kept, so two sources with the same name land on the same
            // destination.
            var path = Path.Combine(folder.Path, Path.GetFileName(filePath));

            // An existing file with that name is kept rather than overwritten, and its path is
            // still returned; for example, a second IMG_1.jpg from another folder yields the first
            // copy's path.
            if (!File.Exists(path))
            {
                File.Copy(filePath, path);
            }

            // Runs on the caller's thread, before this method returns.
            callback(path);
        }

        public static string GetRealPathForUri(Activity context, Uri data)
        {
            // Asks only for the MediaStore data column, which holds the file path for media-store
            // URIs.
            string[] proj = { MediaStore.MediaColumns.Data };
            ICursor cursor = context.ContentResolver.Query(data, proj, null, null, null);
            if (cursor == null)
            {
                return null;
            }

            string realPath = null;
            // Only the first row is read; with no rows the result stays null.
            if (cursor.MoveToFirst())
            {
                int column_index = cursor.GetColumnIndex(proj[0]);
                realPath = cursor.GetString(column_index);
            }
            else
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace($"cursor does not have rows");
            }

            // Closed on both branches before returning.
            cursor.Close();
            return realPath;
        }

        public static void HandlePublicMediaPath(Activity context, Intent data, Action<string> callback)
        {
            // Returns at once; the copy and the callback run later in the continuation, once the
            // media file is resolved.
            data.GetMediaFileExtraAsync(context).ContinueWith(t =>
            {
                try
                {
                    // Result rethrows a failed task as AggregateException. On cancellation or any
                    // other failure, or a failed copy, the callback is not called; the failure is
                    // logged.
                    MediaFile mf = t.Result;

                    Java.IO.File folder = new Java.IO.File(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDcim), FOLDER_NAME);
                    folder.Mkdirs();

                    // As in the native variant, the destination keeps only the source file name.
                    string path = Path.Combine(folder.Path, Path.GetFileName(mf.Path));

                    if (!File.Exists(path))
                    {
                        File.Copy(mf.Path, path);
                    }

                    callback(path);
                }
                catch (AggregateException e) when (e.InnerExceptions.Any(inner => inner is TaskCanceledException))
                {
                    Mvx.IoCProvider.Resolve<IMvxLog>().Trace($"task canceled");
                }
                catch (Exception e)
                {
                    Mvx.IoCProvider.Resolve<IMvxLog>().Warn($"media file not handled: {e.Message}");
                }
            });
        }

        public static void HandleTemporaryPath(Activity context, Intent data, Action<string> callback)
        {
            data.GetMediaFileExtraAsync(context).ContinueWith(t =>
            {
                try
                {
                    MediaFile mf = t.Result;

                    // Copies into the app's Personal folder rather than public DCIM; the same
                    // skip-if-exists rule applies.
                    var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Path.GetFileName(mf.Path));

                    if (!File.Exists(path))
                    {
                        File.Copy(mf.Path, path);
                    }

                    callback(path);
                }
                catch (AggregateException e) when (e.InnerExceptions.Where(inner => inner is TaskCanceledException).Any())
                {
                    // Reached when the wrapped failure includes a cancellation; any other error
                    // falls to the general handler below.
                    Mvx.IoCProvider.Resolve<IMvxLog>().Trace($"task canceled");
                }
                catch (Exception e)
                {
                    Mvx.IoCProvider.Resolve<IMvxLog>().Warn($"media file not handled: {e.Message}");
                }
            });
        }

        public static void HandleMultiplePaths(Activity context, Intent data, Action<List<string>> callback)
        {
            // Each item the album activity stored under this key is cast to ImageData, and only
            // its path is kept.
            IList dataList = data.GetParcelableArrayListExtra(AlbumSelectActivity.INTENT_EXTRA_IMAGES);
            List<string> pathList = new List<string>();

            foreach (var item in dataList)
            {
                pathList.Add(((ImageData)item).Path);
            }

            // The callback may be null; the list is built either way.
            callback?.Invoke(pathList);
        }

        public static string RotateImage_FromPath(string path)
        {
            try
            {
                var ei = new ExifInterface(path);
                // A missing tag reads as Normal, so the image is left as it is.
                var orientation = ei.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal);

                var rotate = 0;

                // Only the three pure rotations are handled; mirrored or undefined orientations
                // leave rotate at 0 and the file untouched.
                if (orientation == (int)Android.Media.Orientation.Rotate90)
                {
                    rotate = 90;
                }
                else if (orientation == (int)Android.Media.Orientation.Rotate180)
                {
                    rotate = 180;
                }
                else if (orientation == (int)Android.Media.Orientation.Rotate270)
                {
                    rotate = 270;
                }

                if (rotate != 0)
                {
                    Matrix mtx = new Matrix();

                    mtx.PostRotate(rotate);
                    Bitmap bmp = BitmapFactory.DecodeStream(new FileStream(path, FileMode.Open));
                    // filter true smooths pixels while rotating; width and height swap for 90 and
                    // 270.
                    Bitmap rotatedBmp = Bitmap.CreateBitmap(bmp, 0, 0, bmp.Width, bmp.Height, mtx, true);

                    if (File.Exists(path))
                    {
                        // The original is deleted first because FileMode.CreateNew throws if the
                        // file already exists.
                        File.Delete(path);
                    }

                    FileStream os = new FileStream(path, FileMode.CreateNew);
                    // Bitmap.Compress writes no EXIF, so the new file carries no rotation tag, and
                    // a second call leaves it alone.
                    rotatedBmp.Compress(Bitmap.CompressFormat.Jpeg, 100, os);
                    os.Close();
                }
            }
            catch (FileNotFoundException)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Warn($"file not found while decodeFile");
            }
            catch (IOException)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Warn($"Error in setting image");
            }
            catch (OutOfMemoryException)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Warn($"OOM Error in setting image");
            }

            // The same path comes back whether the file was rotated, left as is, or an error was
            // logged.
            return path;
        }
        #region FMMPEG

        public static async Task<int> ExecFFmpeg(string cmd)
        {
            // Returns the library's result code unchanged.
            int result = await FFMpegLibrary.Instance.Run(cmd);

            return result;
        }

        public static async Task<int> ExecuteTrimCommand(string src, string dest, double startMs, double endMs)
        {
            try
            {
                // Formats milliseconds as hh:mm:ss.fff; for example, 83500 ms becomes
                // 00:01:23.500.
                String start = string.Format(@"{0:hh\:mm\:ss\.fff}", TimeSpan.FromMilliseconds(startMs));
                String end = string.Format(@"{0:hh\:mm\:ss\.fff}", TimeSpan.FromMilliseconds(endMs));

                // -c copy cuts without re-encoding; the paths go into the command line exactly as
                // given.
                int result = await ExecFFmpeg($"-i { src } -ss { start } -to { end } -c copy { dest }");

                return result;
            }
            catch (IOException)
            {
                // Any exception from formatting or running gives 1 instead of throwing.
                return 1;
            }
            catch (Exception)
            {
                return 1;
            }
        }
        #endregion
    }
}
