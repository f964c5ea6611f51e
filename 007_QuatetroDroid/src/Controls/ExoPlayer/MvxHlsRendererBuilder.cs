/*
 * Builds the player's renderers for an HTTP live stream in two steps. BuildRenderers starts an
 * inner builder that fetches the playlist once. When the playlist arrives, that builder creates
 * the chunk source, the sample source and both renderers and passes them to OnRenderers; a failed
 * fetch goes to OnRenderersError instead. The outer Cancel marks the current build so its later
 * callbacks are dropped, then forgets it.
 */
using Android.Content;
using Android.OS;
using Com.Google.Android.Exoplayer;
using Com.Google.Android.Exoplayer.Hls;
using Com.Google.Android.Exoplayer.Upstream;
using Com.Google.Android.Exoplayer.Util;

namespace Quatetro.Droid.Controls.ExoPlayer
{
    /// <summary>
    /// Renderers for an HTTP live stream. The playlist is fetched first; the renderers follow when
    /// it arrives, unless the build was cancelled meanwhile. A failed fetch is reported to the
    /// player as a renderer error.
    /// </summary>
    public class MvxHlsRendererBuilder : MvxVideoPlayer.IRendererBuilder
    {
        /// <summary>
        /// Each allocator segment is 64 KiB; with 256 segments the sample source may buffer 65536 ×
        /// 256 = 16,777,216 bytes.
        /// </summary>
        private const int BufferSegmentSize = 64 * 1024;
        private const int BufferSegments = 256;
        private const long AllowedJoiningTimeMs = 5000;
        private const int MaxDroppedFrameCountToNotify = 50;

        private readonly Context m_Context;
        private readonly string m_UserAgent;
        private readonly string m_Url;
        /// <summary>
        /// The build in progress, or null once cancelled; each BuildRenderers call replaces it with
        /// a fresh one.
        /// </summary>
        private AsyncRendererBuilder m_CurrentAsyncBuilder;

        public MvxHlsRendererBuilder(Context context, string userAgent, string url)
        {
            m_Context = context;
            m_UserAgent = userAgent;
            m_Url = url;
        }

        public void BuildRenderers(MvxVideoPlayer player)
        {
            // A new object per build keeps an old build's cancelled flag set, so its callbacks
            // stay ignored after a rebuild.
            m_CurrentAsyncBuilder = new AsyncRendererBuilder(m_Context, m_UserAgent, m_Url, player);
            m_CurrentAsyncBuilder.Init();
        }

        public void Cancel()
        {
            if (m_CurrentAsyncBuilder != null)
            {
                m_CurrentAsyncBuilder.Cancel();
                m_CurrentAsyncBuilder = null;
            }
        }

        /// <summary>
        /// One build: fetches the playlist, then creates the renderers. Cancel makes it drop
        /// whatever arrives later.
        /// </summary>
        private sealed class AsyncRendererBuilder : Java.Lang.Object, ManifestFetcher.IManifestCallback
        {
            private readonly Context m_Context;
            private readonly string m_UserAgent;
            private readonly string m_Url;
            private readonly MvxVideoPlayer m_Player;
            /// <summary>
            /// Set only by Cancel; both callbacks check it first, so nothing from this build
            /// reaches the player after that.
            /// </summary>
            private bool m_Canceled;

            public AsyncRendererBuilder(Context context, string userAgent, string url, MvxVideoPlayer player)
            {
                m_Context = context;
                m_UserAgent = userAgent;
                m_Url = url;
                m_Player = player;
            }

            public void Init()
            {
                var playlistFetcher = new ManifestFetcher(m_Url, new DefaultUriDataSource(m_Context, m_UserAgent), new HlsPlaylistParser());
                // SingleLoad loads the playlist once and delivers the result to this object on the
                // main looper's thread.
                playlistFetcher.SingleLoad(Looper.MainLooper, this);
            }

            public void Cancel()
            {
                m_Canceled = true;
            }

            public void OnSingleManifestError(Java.Lang.Exception e)
            {
                // A cancelled build reports no error, so a Prepare that followed it is not left in
                // Idle by a stale failure.
                if (m_Canceled)
                {
                    return;
                }
                m_Player.OnRenderersError(e);
            }

            public void OnSingleManifest(Java.Lang.Object manifest)
            {
                if (m_Canceled)
                {
                    return;
                }

                // Unlike the extractor builder, HLS needs an explicit load control to share the
                // allocator between chunk loads.
                var loadControl = new DefaultLoadControl(new DefaultAllocator(BufferSegmentSize));
                var bandwidthMeter = new DefaultBandwidthMeter(m_Player.MainHandler, m_Player);
                var dataSource = new DefaultUriDataSource(m_Context, bandwidthMeter, m_UserAgent);

                // A master playlist lists variants of several bit rates; the chunk source switches
                // between them at segment boundaries as the bandwidth allows.
                var chunkSource = new HlsChunkSource(true, dataSource, m_Url, manifest as HlsPlaylist, bandwidthMeter, HlsChunkSource.AdaptiveModeSplice);
                var sampleSource = new HlsSampleSource(chunkSource, loadControl, BufferSegments * BufferSegmentSize);

                var videoRenderer = new MediaCodecVideoTrackRenderer(m_Context, sampleSource, MediaCodecSelector.Default,
                    MediaCodecVideoTrackRenderer.VideoScalingModeScaleToFit, AllowedJoiningTimeMs, m_Player.MainHandler, m_Player, MaxDroppedFrameCountToNotify);
                var audioRenderer = new MediaCodecAudioTrackRenderer(sampleSource, MediaCodecSelector.Default);

                // Both slots are filled here, so OnRenderers has no missing renderer to replace
                // with a dummy.
                var renderers = new TrackRenderer[MvxVideoPlayer.RendererCount];
                renderers[MvxVideoPlayer.TypeVideo] = videoRenderer;
                renderers[MvxVideoPlayer.TypeAudio] = audioRenderer;
                m_Player.OnRenderers(renderers);
            }
        }
    }
}
