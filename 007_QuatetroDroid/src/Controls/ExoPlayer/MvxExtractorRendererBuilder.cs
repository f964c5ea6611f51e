using Android.Content;
using Com.Google.Android.Exoplayer;
using Com.Google.Android.Exoplayer.Extractor;
using Com.Google.Android.Exoplayer.Upstream;

namespace Quatetro.Droid.Controls.ExoPlayer
{
    /// <summary>
    /// Renderers for a plain media file (MP4, WebM and the like) at a URI, local or remote. The
    /// container is read directly, so the renderers are ready at once.
    /// </summary>
    public class MvxExtractorRendererBuilder : MvxVideoPlayer.IRendererBuilder
    {
        private const int BufferSegmentSize = 64 * 1024;
        private const int BufferSegmentCount = 256;
        private const long AllowedJoiningTimeMs = 5000;
        private const int MaxDroppedFrameCountToNotify = 50;

        private readonly Context m_Context;
        private readonly string m_UserAgent;
        private readonly Android.Net.Uri m_Uri;

        public MvxExtractorRendererBuilder(Context context, string userAgent, Android.Net.Uri uri)
        {
            m_Context = context;
            m_UserAgent = userAgent;
            m_Uri = uri;
        }

        public void BuildRenderers(MvxVideoPlayer player)
        {
            var allocator = new DefaultAllocator(BufferSegmentSize);

            // The player hears the bandwidth samples and the video renderer's events.
            var bandwidthMeter = new DefaultBandwidthMeter(player.MainHandler, player);
            var dataSource = new DefaultUriDataSource(m_Context, bandwidthMeter, m_UserAgent);
            var sampleSource = new ExtractorSampleSource(m_Uri, dataSource, allocator, BufferSegmentCount * BufferSegmentSize);

            var videoRenderer = new MediaCodecVideoTrackRenderer(m_Context, sampleSource, MediaCodecSelector.Default,
                MediaCodecVideoTrackRenderer.VideoScalingModeScaleToFit, AllowedJoiningTimeMs, player.MainHandler, player, MaxDroppedFrameCountToNotify);
            var audioRenderer = new MediaCodecAudioTrackRenderer(sampleSource, MediaCodecSelector.Default);

            var renderers = new TrackRenderer[MvxVideoPlayer.RendererCount];
            renderers[MvxVideoPlayer.TypeVideo] = videoRenderer;
            renderers[MvxVideoPlayer.TypeAudio] = audioRenderer;
            player.OnRenderers(renderers);
        }

        public void Cancel()
        {
            // Nothing runs in the background, so there is nothing to cancel.
        }
    }
}
