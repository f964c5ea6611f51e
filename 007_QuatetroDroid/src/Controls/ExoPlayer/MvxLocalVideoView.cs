/*
 * A RelativeLayout that plays one video, given as a URI string, through an ExoPlayer-based
 * MvxVideoPlayer with sound muted, and toggles play and pause on touch. Assigning a new Source
 * releases any current player and builds a fresh one that is prepared but not playing, so the play
 * button stays up until the user taps. Frames go to whichever of a SurfaceView or TextureView the
 * inflated layout holds, and the surface callbacks attach or clear the player's surface as it
 * comes and goes. A change in audio capabilities rebuilds the player and keeps its play-when-ready
 * and backgrounded flags. Dispose unregisters the audio receiver, releases the player and removes
 * the touch handler.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Quatetro.Droid.Utils;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.IoC;
using System;
using Com.Google.Android.Exoplayer;
using Com.Google.Android.Exoplayer.Audio;
using Com.Google.Android.Exoplayer.Util;
using Quatetro.Domains;
using Java.Lang;
using Exception = Java.Lang.Exception;

namespace Quatetro.Droid.Controls.ExoPlayer
{
    /// <summary>
    /// Both surface callback interfaces are implemented because the layout decides at inflation
    /// time which kind of rendering view exists.
    /// </summary>
    [Register("quatetro.droid.controls.exoplayer.MvxLocalVideoView")]
    public class MvxLocalVideoView : RelativeLayout, ISurfaceHolderCallback, TextureView.ISurfaceTextureListener, MvxVideoPlayer.IListener, AudioCapabilitiesReceiver.IListener
    {
        /// <summary>
        /// Created together with each new player and ended in ReleasePlayer, so its session spans
        /// exactly one player's lifetime.
        /// </summary>
        private MvxVideoPlayerEventLogger _eventLogger;

        private AspectRatioFrameLayout _videoFrame;
        private SurfaceView _surfaceView;
        private TextureView _textureView;
        private LinearLayout _playButton;
        
        /// <summary>
        /// Null until a Source is set and again after ReleasePlayer; every callback checks it
        /// before use.
        /// </summary>
        private MvxVideoPlayer _player;
        /// <summary>
        /// Set when a player is created or reports an error, so the next PreparePlayer that finds
        /// this player still alive calls Prepare on it.
        /// </summary>
        private bool _playerNeedsPrepare;
        private string _source;

        private AudioCapabilitiesReceiver _audioCapabilitiesReceiver;

        public MvxVideoPlayer Player 
        { 
            get { return _player; }
        }

        public string Source 
        { 
            get { return _source;}
            set 
            { 
               // Assigning the same string again returns early, so a repeated binding does not
               // tear down a playing video.
               if (_source == value)
                    return;
                _source = value;
                // The old player is released first because PreparePlayer only builds a renderer
                // from _source when _player is null.
                ReleasePlayer();
                PreparePlayer(false);
            }
        }

        public MvxLocalVideoView(Context context) : base(context)
        {
            OnCreate();
        }

        public MvxLocalVideoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            OnCreate();
        }

        public MvxLocalVideoView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            OnCreate();
        }

        public MvxLocalVideoView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            OnCreate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDestroy();
            }
            base.Dispose(disposing);
        }

        protected void OnCreate()
        {
            // The layout must contain either surface_view or texture_view, because the texture
            // branch uses the view without a null check.
            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            
            inflater.Inflate(Resource.Layout.local_movie_player_view, this);
            _videoFrame = FindViewById<AspectRatioFrameLayout>(Resource.Id.video_frame);

            _surfaceView = FindViewById<SurfaceView>(Resource.Id.surface_view);
            if (_surfaceView != null)
            {
                _surfaceView.Holder.AddCallback(this);
            }
            else
            {
                _textureView = FindViewById<TextureView>(Resource.Id.texture_view);
                _textureView.SurfaceTextureListener = this;
            }

            _playButton = FindViewById<LinearLayout>(Resource.Id.play_button);

            // Nothing plays yet, so the play button starts visible.
            _playButton.Visibility = ViewStates.Visible;

            // Registered here and unregistered in OnDestroy; its callback does nothing while no
            // player exists.
            _audioCapabilitiesReceiver = new AudioCapabilitiesReceiver(Context, this);
            _audioCapabilitiesReceiver.Register();

            RegisterTouchAndClickEvents(this);
        }

        protected void OnDestroy()
        {
            _audioCapabilitiesReceiver?.Unregister();
            ReleasePlayer();
            UnregisterTouchAndClickEvents(this);
        }

        private void RegisterTouchAndClickEvents(View root)
        {
            root.Touch += RootOnTouch;
        }

        private void UnregisterTouchAndClickEvents(View root)
        {
            root.Touch -= RootOnTouch;
        }

        /// <summary>
        /// A Down event toggles playback: a playing video is paused and the play button shown,
        /// otherwise the button is hidden and playback starts. The event is marked handled even
        /// when no player exists, so the touch is always consumed by this view.
        /// </summary>
        private void RootOnTouch(object sender, TouchEventArgs args)
        {
            if (! (sender is View))
            {
                Mvx.IoCProvider.Resolve<IMvxLog>()?.Warn("Received OnTouch-Event for root without a valid sender. OnTouch-Event possibly will be ignored.");
                return;
            }
            
            if (args?.Event == null)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>()?.Error("Received OnTouch-Event for root without valid TouchEventArgs. OnTouch-Event will be ignored!");
                return;
            }
            if (args.Event.Action == MotionEventActions.Down && _player != null)
            {
                if (_player.PlayerControl.IsPlaying)
                {
                    _playButton.Visibility = ViewStates.Visible;
                    _player.PlayerControl.Pause();
                }
                else 
                {
                    _playButton.Visibility = ViewStates.Gone;
                    _player.PlayerControl.Start();
                }
            }
            args.Handled = true;
        }

        public void OnAudioCapabilitiesChanged(AudioCapabilities audioCapabilities)
        {
            if (_player == null)
            {
                return;
            }
            // Both flags are read before ReleasePlayer discards the player. Backgrounded is set
            // again after PreparePlayer because the new player starts without it.
            bool backgrounded = _player.Backgrounded;
            bool playWhenReady = _player.PlayWhenReady;
            ReleasePlayer();
            PreparePlayer(playWhenReady);
            _player.Backgrounded = backgrounded;
        }

        private MvxVideoPlayer.IRendererBuilder GetRendererBuilder()
        {
            string userAgent = ExoPlayerUtil.GetUserAgent(Context, "ExoPlayerMovieView");
            // The renderer builder gets the extractor pipeline and the parsed _source URI, so
            // _source must be set before a player is created.
            return new MvxExtractorRendererBuilder(Context, userAgent, Android.Net.Uri.Parse(_source));
        }

        /// <summary>
        /// Builds the player and its listeners only when none exists, calls Prepare once per
        /// creation or after an error, forces mute and attaches a surface. A SurfaceView holder
        /// surface is assigned directly; a TextureView surface is assigned only if its
        /// SurfaceTexture is already available, otherwise OnSurfaceTextureAvailable attaches it
        /// later.
        /// </summary>
        private void PreparePlayer(bool playWhenReady)
        {
            if (_player == null)
            {
                _player = new MvxVideoPlayer(GetRendererBuilder());
                _player.AddListener(this);
                _playerNeedsPrepare = true;
                _eventLogger = new MvxVideoPlayerEventLogger();
                _eventLogger.StartSession();
                _player.AddListener(_eventLogger);
                _player.SetInfoListener(_eventLogger);
                _player.SetInternalErrorListener(_eventLogger);
            }
            if (_playerNeedsPrepare)
            {
                _player.Prepare();
                _playerNeedsPrepare = false;
            }
            _player.Muted = true;
            if (_surfaceView != null)
            {
                _player.Surface = _surfaceView.Holder.Surface;
            }
            else
            {
                var surfaceTexture = _textureView.SurfaceTexture;
                if (surfaceTexture != null)
                {
                    _player.Surface = new Surface(surfaceTexture);
                }
            }
            _player.PlayWhenReady = playWhenReady;
        }

        private void ReleasePlayer()
        {
            if (_player != null)
            {
                // The field is cleared after Release so later callbacks see no player and skip
                // their work.
                _player.Release();
                _player = null;
            }

            if (_eventLogger != null)
            {
                _eventLogger.EndSession();
                _eventLogger = null;
            }
        }

        public void OnStateChanged(bool playWhenReady, int playbackState)
        {
            // Idle and ended states bring the play button back; only a tap hides it again.
            if (playbackState == Com.Google.Android.Exoplayer.ExoPlayer.StateIdle ||
                playbackState == Com.Google.Android.Exoplayer.ExoPlayer.StateEnded)
            {
                _playButton.Visibility = ViewStates.Visible;
            }
        }

        public virtual void OnPlaybackPositionChanged(long positionMs, int playbackState)
        {
   
        }

        public virtual void OnError(Exception e)
        {
            _playerNeedsPrepare = true;
        }

        public void OnVideoSizeChanged(int width, int height, int unappliedRotationDegrees, float pixelWidthAspectRatio)
        {
            // The frame ratio is the displayed width over height, e.g. 1920 × 1.0 / 1080 ≈ 1.78; a
            // zero height falls back to 1 to avoid dividing by zero.
            _videoFrame.SetAspectRatio(height == 0 ? 1 : (width * pixelWidthAspectRatio) / height);
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            // Covers the case where the player was built before the SurfaceView's surface existed.
            if (_player != null)
            {
                _player.Surface = holder.Surface;
            }
        }

        public void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height)
        {
            // Do nothing.
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            if (_player != null)
            {
                // Detaches the player from the surface before the holder destroys it.
                _player.BlockingClearSurface();
            }
        }

        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            if (_player != null)
            {
                _player.Surface = new Surface(surface);
            }
        }

        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            if (_player != null)
            {
                _player.BlockingClearSurface();
            }
            // Returning true tells Android the SurfaceTexture may be released now that the player
            // no longer uses it.
            return true;
        }

        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
        {
            // Do nothing.
        }

        public void OnSurfaceTextureUpdated(SurfaceTexture surface)
        {
            // Do nothing.
        }
    }
}
