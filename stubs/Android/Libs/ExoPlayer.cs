// Stand-in for the ExoPlayer v1 Xamarin binding (Com.Google.Android.Exoplayer.*): plain signatures so the app compiles; the host is not rebuilt.
using System;
using global::Android.Content;
using global::Android.Util;

namespace Com.Google.Android.Exoplayer
{
    public static class ExoPlayer
    {
        public const int StateIdle = 1;
        public const int StatePreparing = 2;
        public const int StateBuffering = 3;
        public const int StateReady = 4;
        public const int StateEnded = 5;
    }

    public class AspectRatioFrameLayout : global::Android.Widget.FrameLayout
    {
        public AspectRatioFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SetAspectRatio(float widthHeightRatio) { }
    }
}

namespace Com.Google.Android.Exoplayer.Audio
{
    public sealed class AudioCapabilities : Java.Lang.Object { }

    public sealed class AudioCapabilitiesReceiver : Java.Lang.Object
    {
        public AudioCapabilitiesReceiver(Context context, IListener listener) { }
        public AudioCapabilities Register() => null;
        public void Unregister() { }
        public interface IListener { void OnAudioCapabilitiesChanged(AudioCapabilities audioCapabilities); }
    }
}

namespace Com.Google.Android.Exoplayer.Util
{
    public static class ExoPlayerUtil { public static string GetUserAgent(Context context, string applicationName) => null; }
}
