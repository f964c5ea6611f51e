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
        public const int TrackDisabled = -1;
        public const int TrackDefault = 0;
        public const long UnknownTime = -1;
    }

    public interface IExoPlayerComponent : global::Android.Runtime.IJavaObject { void HandleMessage(int messageType, Java.Lang.Object message); }

    public interface IExoPlayerListener : global::Android.Runtime.IJavaObject
    {
        void OnPlayerStateChanged(bool playWhenReady, int playbackState);
        void OnPlayWhenReadyCommitted();
        void OnPlayerError(ExoPlaybackException error);
    }

    public interface IExoPlayer : global::Android.Runtime.IJavaObject
    {
        int PlaybackState { get; }
        bool PlayWhenReady { get; set; }
        long Duration { get; }
        long CurrentPosition { get; }
        int BufferedPercentage { get; }
        void AddListener(IExoPlayerListener listener);
        void RemoveListener(IExoPlayerListener listener);
        void Prepare(params TrackRenderer[] renderers);
        int GetSelectedTrack(int rendererIndex);
        void SetSelectedTrack(int rendererIndex, int trackIndex);
        void SeekTo(long positionMs);
        void Stop();
        void Release();
        void SendMessage(IExoPlayerComponent target, int messageType, Java.Lang.Object message);
        void BlockingSendMessage(IExoPlayerComponent target, int messageType, Java.Lang.Object message);
    }

    /// <summary>The player the factory hands out: it keeps what is set on it and never plays.</summary>
    public static class ExoPlayerFactory
    {
        /// <summary>
        /// The buffer sizes are ignored, and the player never loads or plays media.
        /// </summary>
        public static IExoPlayer NewInstance(int rendererCount, int minBufferMs, int minRebufferMs) => new StandInPlayer(rendererCount);

        private sealed class StandInPlayer : Java.Lang.Object, IExoPlayer
        {
            private readonly int[] _selectedTracks;
            private long _position;
            public StandInPlayer(int rendererCount) { _selectedTracks = new int[rendererCount]; }
            /// <summary>
            /// The state stays idle and the duration unknown even after Prepare, unlike ExoPlayer,
            /// which moves through preparing, buffering and ready.
            /// </summary>
            public int PlaybackState => ExoPlayer.StateIdle;
            public bool PlayWhenReady { get; set; }
            public long Duration => ExoPlayer.UnknownTime;
            public long CurrentPosition => _position;
            public int BufferedPercentage => 0;
            /// <summary>
            /// Listeners are dropped, so no state change or error is ever reported.
            /// </summary>
            public void AddListener(IExoPlayerListener listener) { }
            public void RemoveListener(IExoPlayerListener listener) { }
            public void Prepare(params TrackRenderer[] renderers) { }
            public int GetSelectedTrack(int rendererIndex) => _selectedTracks[rendererIndex];
            public void SetSelectedTrack(int rendererIndex, int trackIndex) { _selectedTracks[rendererIndex] = trackIndex; }
            /// <summary>
            /// Seeking only stores the target: CurrentPosition gives the last seek position,
            /// starting at 0, and never advances.
            /// </summary>
            public void SeekTo(long positionMs) { _position = positionMs; }
            public void Stop() { }
            public void Release() { }
            public void SendMessage(IExoPlayerComponent target, int messageType, Java.Lang.Object message) { }
            public void BlockingSendMessage(IExoPlayerComponent target, int messageType, Java.Lang.Object message) { }
        }
    }

    public sealed class ExoPlaybackException : Java.Lang.Exception { }

    public interface ISampleSource : global::Android.Runtime.IJavaObject { }

    public interface ILoadControl : global::Android.Runtime.IJavaObject { }

    public sealed class DefaultLoadControl : Java.Lang.Object, ILoadControl { public DefaultLoadControl(Upstream.IAllocator allocator) { } }

    public abstract class TrackRenderer : Java.Lang.Object, IExoPlayerComponent
    {
        public virtual void HandleMessage(int messageType, Java.Lang.Object message) { }
    }

    public sealed class DummyTrackRenderer : TrackRenderer { }

    /// <summary>
    /// Null here, unlike ExoPlayer, whose default selector picks the platform's decoders.
    /// </summary>
    public sealed class MediaCodecSelector : Java.Lang.Object { public static MediaCodecSelector Default => null; }

    public class MediaCodecVideoTrackRenderer : TrackRenderer
    {
        public const int MsgSetSurface = 1;
        public const int VideoScalingModeScaleToFit = 1;
        public MediaCodecVideoTrackRenderer(Context context, ISampleSource source, MediaCodecSelector mediaCodecSelector, int videoScalingMode,
            long allowedJoiningTimeMs, global::Android.OS.Handler eventHandler, IEventListener eventListener, int maxDroppedFrameCountToNotify) { }
        public interface IEventListener
        {
            void OnDroppedFrames(int count, long elapsed);
            void OnVideoSizeChanged(int width, int height, int unappliedRotationDegrees, float pixelWidthHeightRatio);
            void OnDrawnToSurface(global::Android.Views.Surface surface);
            void OnDecoderInitializationError(Java.Lang.Exception e);
        }
    }

    public class MediaCodecAudioTrackRenderer : TrackRenderer
    {
        public MediaCodecAudioTrackRenderer(ISampleSource source, MediaCodecSelector mediaCodecSelector) { }
    }

    public class AspectRatioFrameLayout : global::Android.Widget.FrameLayout
    {
        public AspectRatioFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SetAspectRatio(float widthHeightRatio) { }
    }
}

namespace Com.Google.Android.Exoplayer.Upstream
{
    public interface IAllocator : global::Android.Runtime.IJavaObject { }
    public interface IDataSource : global::Android.Runtime.IJavaObject { }
    public interface IUriDataSource : IDataSource { }
    public interface ITransferListener : global::Android.Runtime.IJavaObject { }
    public interface IBandwidthMeter : ITransferListener { }

    public sealed class DefaultAllocator : Java.Lang.Object, IAllocator { public DefaultAllocator(int individualAllocationSize) { } }

    public sealed class DefaultUriDataSource : Java.Lang.Object, IUriDataSource
    {
        public DefaultUriDataSource(Context context, string userAgent) { }
        public DefaultUriDataSource(Context context, ITransferListener listener, string userAgent) { }
    }

    public sealed class DefaultBandwidthMeter : Java.Lang.Object, IBandwidthMeter
    {
        public DefaultBandwidthMeter() { }
        public DefaultBandwidthMeter(global::Android.OS.Handler eventHandler, IEventListener eventListener) { }
        public interface IEventListener { void OnBandwidthSample(int elapsedMs, long bytes, long bitrate); }
    }
}

namespace Com.Google.Android.Exoplayer.Extractor
{
    public sealed class ExtractorSampleSource : Java.Lang.Object, ISampleSource
    {
        public ExtractorSampleSource(global::Android.Net.Uri uri, Upstream.IDataSource dataSource, Upstream.IAllocator allocator, int requestedBufferSize) { }
    }
}

namespace Com.Google.Android.Exoplayer.Hls
{
    public class HlsPlaylist : Java.Lang.Object { }

    public sealed class HlsPlaylistParser : Java.Lang.Object { }

    public class HlsChunkSource : Java.Lang.Object
    {
        public const int AdaptiveModeSplice = 2;
        public HlsChunkSource(bool isMaster, Upstream.IDataSource dataSource, string playlistUrl, HlsPlaylist playlist,
            Upstream.IBandwidthMeter bandwidthMeter, int adaptiveMode) { }
    }

    public sealed class HlsSampleSource : Java.Lang.Object, ISampleSource
    {
        public HlsSampleSource(HlsChunkSource chunkSource, ILoadControl loadControl, int bufferSizeContribution) { }
    }
}

namespace Com.Google.Android.Exoplayer.Audio
{
    public sealed class AudioCapabilities : Java.Lang.Object { }

    public sealed class AudioCapabilitiesReceiver : Java.Lang.Object
    {
        public AudioCapabilitiesReceiver(Context context, IListener listener) { }
        /// <summary>
        /// Register gives null and no change is ever reported, whereas ExoPlayer returns the
        /// current audio capabilities and notifies the listener of changes.
        /// </summary>
        public AudioCapabilities Register() => null;
        public void Unregister() { }
        public interface IListener { void OnAudioCapabilitiesChanged(AudioCapabilities audioCapabilities); }
    }
}

namespace Com.Google.Android.Exoplayer.Util
{
    /// <summary>
    /// Gives null rather than a user-agent string built from the application name.
    /// </summary>
    public static class ExoPlayerUtil { public static string GetUserAgent(Context context, string applicationName) => null; }

    /// <summary>Media-controller face of a player: playing means play-when-ready.</summary>
    public class PlayerControl : Java.Lang.Object, global::Android.Widget.MediaController.IMediaPlayerControl
    {
        private readonly IExoPlayer _exoPlayer;
        public PlayerControl(IExoPlayer exoPlayer) { _exoPlayer = exoPlayer; }
        public bool IsPlaying => _exoPlayer.PlayWhenReady;
        public void Pause() { _exoPlayer.PlayWhenReady = false; }
        public void Start() { _exoPlayer.PlayWhenReady = true; }
    }

    /// <summary>Loads a manifest once and reports it to the callback on the looper's thread.</summary>
    public class ManifestFetcher : Java.Lang.Object
    {
        public ManifestFetcher(string manifestUri, Upstream.IUriDataSource uriDataSource, Java.Lang.Object parser) { }
        /// <summary>
        /// SingleLoad neither loads the manifest nor calls either callback method.
        /// </summary>
        public void SingleLoad(global::Android.OS.Looper callbackLooper, IManifestCallback callback) { }
        public interface IManifestCallback
        {
            void OnSingleManifest(Java.Lang.Object manifest);
            void OnSingleManifestError(Java.Lang.Exception e);
        }
    }
}
