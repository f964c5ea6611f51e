using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer;
using Com.Google.Android.Exoplayer.Upstream;
using Com.Google.Android.Exoplayer.Util;
using Exception = Java.Lang.Exception;

namespace Quatetro.Droid.Controls.ExoPlayer
{
    /// <summary>
    /// Wraps an ExoPlayer with its renderers: a renderer builder creates them when Prepare is
    /// called, and the wrapper reports a single playback state to its listeners. While the
    /// renderers are being built the state is Preparing, whatever the player says; every change
    /// of state or of play-when-ready is reported once.
    /// </summary>
    public class MvxVideoPlayer : Java.Lang.Object, IExoPlayerListener, MediaCodecVideoTrackRenderer.IEventListener, DefaultBandwidthMeter.IEventListener
    {
        /// <summary>
        /// Builds the renderers for one source and hands them to OnRenderers, or reports
        /// OnRenderersError. Cancel drops a build still running.
        /// </summary>
        public interface IRendererBuilder
        {
            void BuildRenderers(MvxVideoPlayer player);
            void Cancel();
        }

        public interface IListener
        {
            void OnStateChanged(bool playWhenReady, int playbackState);
            void OnError(Exception e);
            void OnVideoSizeChanged(int width, int height, int unappliedRotationDegrees, float pixelWidthHeightRatio);
        }

        /// <summary>
        /// Errors the player recovers from by itself; reported for diagnostics only.
        /// </summary>
        public interface IInternalErrorListener
        {
            void OnRendererInitializationError(Exception e);
            void OnDecoderInitializationError(Exception e);
        }

        public interface IInfoListener
        {
            void OnDroppedFrames(int count, long elapsed);
            void OnBandwidthSample(int elapsedMs, long bytes, long bitrateEstimate);
        }

        public const int RendererCount = 2;
        public const int TypeVideo = 0;
        public const int TypeAudio = 1;

        private const int RendererBuildingStateIdle = 1;
        private const int RendererBuildingStateBuilding = 2;
        private const int RendererBuildingStateBuilt = 3;

        private const int MinBufferMs = 1000;
        private const int MinRebufferMs = 5000;

        private readonly IRendererBuilder m_RendererBuilder;
        private readonly IExoPlayer m_Player;
        private readonly List<IListener> m_Listeners = new List<IListener>();

        private int m_RendererBuildingState;
        private int m_LastReportedPlaybackState;
        private bool m_LastReportedPlayWhenReady;

        private Surface m_Surface;
        private TrackRenderer m_VideoRenderer;
        private bool m_Backgrounded;
        private int m_VideoTrackToRestore;
        private bool m_Muted;
        private int m_AudioTrackToRestore;

        private IInternalErrorListener m_InternalErrorListener;
        private IInfoListener m_InfoListener;

        public MvxVideoPlayer(IRendererBuilder rendererBuilder)
        {
            m_RendererBuilder = rendererBuilder;
            m_Player = ExoPlayerFactory.NewInstance(RendererCount, MinBufferMs, MinRebufferMs);
            m_Player.AddListener(this);
            PlayerControl = new PlayerControl(m_Player);
            MainHandler = new Handler();
            m_LastReportedPlaybackState = Com.Google.Android.Exoplayer.ExoPlayer.StateIdle;
            m_RendererBuildingState = RendererBuildingStateIdle;
        }

        /// <summary>
        /// Start, pause and is-playing, as a media controller sees the player.
        /// </summary>
        public MediaController.IMediaPlayerControl PlayerControl { get; }

        /// <summary>
        /// Handler of the thread that created the player; builders deliver their results on it.
        /// </summary>
        public Handler MainHandler { get; }

        public void AddListener(IListener listener)
        {
            if (listener != null && !m_Listeners.Contains(listener))
            {
                m_Listeners.Add(listener);
            }
        }

        public void RemoveListener(IListener listener)
        {
            m_Listeners.Remove(listener);
        }

        public void SetInternalErrorListener(IInternalErrorListener listener)
        {
            m_InternalErrorListener = listener;
        }

        public void SetInfoListener(IInfoListener listener)
        {
            m_InfoListener = listener;
        }

        /// <summary>
        /// The surface the video is drawn on; the video renderer gets it once it exists.
        /// </summary>
        public Surface Surface
        {
            get { return m_Surface; }
            set
            {
                m_Surface = value;
                PushSurface(false);
            }
        }

        /// <summary>
        /// Takes the surface away from the renderer and waits until it let go, so the caller may
        /// destroy the surface afterwards.
        /// </summary>
        public void BlockingClearSurface()
        {
            m_Surface = null;
            PushSurface(true);
        }

        /// <summary>
        /// A backgrounded player keeps its audio but switches its video track off and releases
        /// the surface; coming back restores the video track it had.
        /// </summary>
        public bool Backgrounded
        {
            get { return m_Backgrounded; }
            set
            {
                if (m_Backgrounded == value)
                {
                    return;
                }
                m_Backgrounded = value;
                if (value)
                {
                    m_VideoTrackToRestore = m_Player.GetSelectedTrack(TypeVideo);
                    m_Player.SetSelectedTrack(TypeVideo, Com.Google.Android.Exoplayer.ExoPlayer.TrackDisabled);
                    BlockingClearSurface();
                }
                else
                {
                    m_Player.SetSelectedTrack(TypeVideo, m_VideoTrackToRestore);
                }
            }
        }

        /// <summary>
        /// A muted player switches its audio track off; unmuting restores the track it had.
        /// </summary>
        public bool Muted
        {
            get { return m_Muted; }
            set
            {
                if (m_Muted == value)
                {
                    return;
                }
                m_Muted = value;
                if (value)
                {
                    m_AudioTrackToRestore = m_Player.GetSelectedTrack(TypeAudio);
                    m_Player.SetSelectedTrack(TypeAudio, Com.Google.Android.Exoplayer.ExoPlayer.TrackDisabled);
                }
                else
                {
                    m_Player.SetSelectedTrack(TypeAudio, m_AudioTrackToRestore);
                }
            }
        }

        /// <summary>
        /// Builds the renderers again, stopping a player that already had them. Listeners hear
        /// Preparing at once.
        /// </summary>
        public void Prepare()
        {
            if (m_RendererBuildingState == RendererBuildingStateBuilt)
            {
                m_Player.Stop();
            }
            m_RendererBuilder.Cancel();
            m_VideoRenderer = null;
            m_RendererBuildingState = RendererBuildingStateBuilding;
            MaybeReportPlayerState();
            m_RendererBuilder.BuildRenderers(this);
        }

        /// <summary>
        /// Called by the renderer builder with one renderer per type; a missing one is replaced by
        /// a renderer that plays nothing.
        /// </summary>
        internal void OnRenderers(TrackRenderer[] renderers)
        {
            for (int i = 0; i < RendererCount; i++)
            {
                if (renderers[i] == null)
                {
                    renderers[i] = new DummyTrackRenderer();
                }
            }
            m_VideoRenderer = renderers[TypeVideo];
            PushSurface(false);
            m_Player.Prepare(renderers);
            m_RendererBuildingState = RendererBuildingStateBuilt;
            MaybeReportPlayerState();
        }

        /// <summary>
        /// Called by the renderer builder when the source could not be opened. The player falls
        /// back to Idle; a later Prepare may try again.
        /// </summary>
        internal void OnRenderersError(Exception e)
        {
            m_InternalErrorListener?.OnRendererInitializationError(e);
            foreach (var listener in m_Listeners.ToArray())
            {
                listener.OnError(e);
            }
            m_RendererBuildingState = RendererBuildingStateIdle;
            MaybeReportPlayerState();
        }

        public bool PlayWhenReady
        {
            get { return m_Player.PlayWhenReady; }
            set
            {
                m_Player.PlayWhenReady = value;
                MaybeReportPlayerState();
            }
        }

        public void SeekTo(long positionMs)
        {
            m_Player.SeekTo(positionMs);
        }

        /// <summary>
        /// Stops any build and frees the player; the wrapper must not be used afterwards.
        /// </summary>
        public void Release()
        {
            m_RendererBuilder.Cancel();
            m_RendererBuildingState = RendererBuildingStateIdle;
            m_Surface = null;
            m_Player.Release();
        }

        /// <summary>
        /// Preparing while the renderers are built, and also when they are built but the player
        /// has not started preparing them yet; otherwise the player's own state.
        /// </summary>
        public int PlaybackState
        {
            get
            {
                if (m_RendererBuildingState == RendererBuildingStateBuilding)
                {
                    return Com.Google.Android.Exoplayer.ExoPlayer.StatePreparing;
                }
                int playerState = m_Player.PlaybackState;
                if (m_RendererBuildingState == RendererBuildingStateBuilt && playerState == Com.Google.Android.Exoplayer.ExoPlayer.StateIdle)
                {
                    return Com.Google.Android.Exoplayer.ExoPlayer.StatePreparing;
                }
                return playerState;
            }
        }

        public long CurrentPosition => m_Player.CurrentPosition;

        /// <summary>
        /// Length in milliseconds, or ExoPlayer.UnknownTime while it is not known.
        /// </summary>
        public long Duration => m_Player.Duration;

        public int BufferedPercentage => m_Player.BufferedPercentage;

        #region player callbacks

        public void OnPlayerStateChanged(bool playWhenReady, int state)
        {
            MaybeReportPlayerState();
        }

        public void OnPlayWhenReadyCommitted()
        {
        }

        public void OnPlayerError(ExoPlaybackException error)
        {
            m_RendererBuildingState = RendererBuildingStateIdle;
            foreach (var listener in m_Listeners.ToArray())
            {
                listener.OnError(error);
            }
        }

        public void OnDroppedFrames(int count, long elapsed)
        {
            m_InfoListener?.OnDroppedFrames(count, elapsed);
        }

        public void OnVideoSizeChanged(int width, int height, int unappliedRotationDegrees, float pixelWidthHeightRatio)
        {
            foreach (var listener in m_Listeners.ToArray())
            {
                listener.OnVideoSizeChanged(width, height, unappliedRotationDegrees, pixelWidthHeightRatio);
            }
        }

        public void OnDrawnToSurface(Surface surface)
        {
        }

        public void OnDecoderInitializationError(Exception e)
        {
            m_InternalErrorListener?.OnDecoderInitializationError(e);
        }

        public void OnBandwidthSample(int elapsedMs, long bytes, long bitrate)
        {
            m_InfoListener?.OnBandwidthSample(elapsedMs, bytes, bitrate);
        }

        #endregion

        private void MaybeReportPlayerState()
        {
            bool playWhenReady = m_Player.PlayWhenReady;
            int playbackState = PlaybackState;
            if (m_LastReportedPlayWhenReady != playWhenReady || m_LastReportedPlaybackState != playbackState)
            {
                m_LastReportedPlayWhenReady = playWhenReady;
                m_LastReportedPlaybackState = playbackState;
                foreach (var listener in m_Listeners.ToArray())
                {
                    listener.OnStateChanged(playWhenReady, playbackState);
                }
            }
        }

        private void PushSurface(bool blockForSurfacePush)
        {
            if (m_VideoRenderer == null)
            {
                return;
            }
            if (blockForSurfacePush)
            {
                m_Player.BlockingSendMessage(m_VideoRenderer, MediaCodecVideoTrackRenderer.MsgSetSurface, m_Surface);
            }
            else
            {
                m_Player.SendMessage(m_VideoRenderer, MediaCodecVideoTrackRenderer.MsgSetSurface, m_Surface);
            }
        }
    }
}
