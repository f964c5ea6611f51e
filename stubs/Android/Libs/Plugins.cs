// Stand-in for Xamarin.Mobile (Xamarin.Media), Plugin.CurrentActivity, Plugin.Permissions, Raygun, Toasts.Forms and OpenTK.Platform.Android: plain signatures so the app runs; the host is not rebuilt.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Xamarin.Media
{
    public enum CameraDevice { Rear = 0 }

    public sealed class MediaFile { public string Path => null; }

    public class StoreCameraMediaOptions { public CameraDevice DefaultCamera { get; set; } }

    public class MediaPicker
    {
        public MediaPicker(Context context) { }
        /// <summary>
        /// False here; the real picker reports whether a camera exists.
        /// </summary>
        public bool IsCameraAvailable => false;
        public bool PhotosSupported => false;
        public bool VideosSupported => false;
        /// <summary>
        /// These getters give null, where the real picker returns an intent.
        /// </summary>
        public Intent GetPickPhotoUI() => null;
        public Intent GetPickVideoUI() => null;
        public Intent GetTakePhotoUI(StoreCameraMediaOptions options) => null;
    }

    public static class MediaFileExtensions
    {
        /// <summary>
        /// Completes with null, not the chosen file.
        /// </summary>
        public static Task<MediaFile> GetMediaFileExtraAsync(this Intent self, Context context) => Task.FromResult<MediaFile>(null);
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity { void Init(Application application); Activity Activity { get; set; } }

    // After Init, the activity being created is the current one (the plug-in follows the activity lifecycle).
    public class CrossCurrentActivity : ICurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CrossCurrentActivity();
        internal bool Initialized;
        public void Init(Application application) => Initialized = true;
        public Activity Activity { get; set; }
    }
}

namespace Plugin.Permissions.Abstractions { internal static class NamespaceMarker { } }

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        /// <summary>
        /// Null here; the plug-in returns its shared instance.
        /// </summary>
        public static PermissionsImplementation Current => null;
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}

namespace Mindscape.Raygun4Net { internal static class NamespaceMarker { } }

namespace Toasts.Forms.Plugin.Abstractions { internal static class NamespaceMarker { } }

namespace Toasts.Forms.Plugin.Droid { internal static class NamespaceMarker { } }

namespace OpenTK.Platform.Android
{
    public class AndroidGameView : global::Android.Views.SurfaceView
    {
        public AndroidGameView(Context context) : base(context) { }
        public bool Paused { get; private set; }
        public virtual void Pause() { Paused = true; }
        public virtual void Resume() { Paused = false; }
    }
}
