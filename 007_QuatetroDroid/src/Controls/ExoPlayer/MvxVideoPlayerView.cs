/*
 * A feed tile that shows the first NewsMedia of its Medias list and plays it as a muted video when
 * it becomes visible, if auto-play is enabled and the media allows a teaser. Livestreams go
 * through an HLS renderer builder, other media through an extractor builder. The playback position
 * is saved each time the player is released and sought to when a new player is built, so hiding
 * and showing the tile resumes where it stopped. For livestreams a one-shot teaser timer ends
 * playback after the media's teaser seconds and reports this through ILivestreamService. A tap
 * passes the position to ClickWithPosition; for non-livestream media the view first registers a
 * weak reference to itself in the global workflow service under a key taken from Source. Player
 * state changes drive the cover image, play button and progress bar.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Echo.Entities;
using Quatetro.Droid.Utils;
using Quatetro.Services.Repository;
using Quatetro.Services.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.IoC;
using Com.Google.Android.Exoplayer;
using Com.Google.Android.Exoplayer.Audio;
using Com.Google.Android.Exoplayer.Util;
using Java.Lang;
using Quatetro.Domains;
using Quatetro.Utils;
using Quatetro.Services.Network.Livestream;
using Timer = Quatetro.Utils.Timer;
using Exception = Java.Lang.Exception;

namespace Quatetro.Droid.Controls.ExoPlayer
{
    [Register("quatetro.droid.controls.exoplayer.MvxVideoPlayerView")]
    public class MvxVideoPlayerView : RelativeLayout, ISurfaceHolderCallback, TextureView.ISurfaceTextureListener, MvxVideoPlayer.IListener, AudioCapabilitiesReceiver.IListener
    {
        private MvxVideoPlayerEventLogger _eventLogger;
        private AspectRatioFrameLayout _videoFrame;
        private SurfaceView _surfaceView;
        private TextureView _textureView;
        private ProgressBar _progress;
        private UniversalImageView _coverImage;
        private LinearLayout _playButton;

        private MvxVideoPlayer _player;
        private bool _playerNeedsPrepare;
        /// <summary>
        /// Written in ReleasePlayer and on tap, applied with SeekTo when a new player is created,
        /// and reset to 0 when Medias is replaced by a list that yields a Source.
        /// </summary>
        private long _playerPosition;
        private List<NewsMedia> m_Medias;
        protected INewsRepositoryService m_NewsRepo;
        /// <summary>
        /// Never set back to null, so the teaser timer and the MarkMedia_Played call run at most
        /// once per view instance.
        /// </summary>
        private Timer m_PlaybackTeaserTimer;

        private AudioCapabilitiesReceiver _audioCapabilitiesReceiver;

        public long PlayerPosition 
        { 
            get { return _playerPosition; } 
            set { _playerPosition = value; }
        }

        public long Duration
        {
            // Reports 0 while no player exists.
            get { return _player?.Duration ?? 0L; }
        }

        public string UniqueHash
        {
            // Key for the workflow entry, taken from the Source URI through LastPathSegment;
            // Source must be non-null here, because constructing a Uri from null throws.
            get { return new Uri(Source).LastPathSegment(); }
        }

        public List<NewsMedia> Medias 
        { 
          get { return m_Medias; }
          set
          {
              // The new list does not rebuild a running player; it takes effect on the next
              // PreparePlayer. Source is read after the assignment, so the check looks at the new
              // list.
              m_Medias = value;
              if (Source != null)
                  _playerPosition = 0;
          }
        }

        public NewsMedia.MediaTypes MediaType
        {
            // A null or empty list counts as a picture, which never selects the HLS builder.
            get { return m_Medias?.FirstOrDefault()?.Media_Type ?? NewsMedia.MediaTypes.TYPE_PICTURE; }
        }

        public string Source 
        { 
            get { return m_Medias?.FirstOrDefault()?.Source; }
        }

        /// <summary>
        /// Only the setter has an effect: it shows or hides the progress bar if one was inflated.
        /// The getter returns false regardless.
        /// </summary>
        public bool LoadingItem
        {
            get { return false; }
            set { if (_progress != null) _progress.Visibility = value ? ViewStates.Visible : ViewStates.Gone; }
        }

        /// <summary>
        /// Receives the position in milliseconds, widened from long to double.
        /// </summary>
        public MvxCommand<double> ClickWithPosition { get; set; }

        public MvxVideoPlayerView(Context context) : base(context)
        {
            OnCreate();
        }

        public MvxVideoPlayerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            OnCreate();
        }

        public MvxVideoPlayerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            OnCreate();
        }

        public MvxVideoPlayerView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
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

        /// <summary>
        /// Marks the first media as played and, for a positive Teaser value, starts a timer of that
        /// many seconds, e.g. Teaser 30 gives a 30 second window. When it fires, the timer is
        /// stopped, the expiry call is sent without awaiting, the player is released (saving its
        /// position), the cover is shown and the play button hidden. Medias must be non-null; the
        /// one caller has already checked this.
        /// </summary>
        private void  StartTeaserTimerIfNecessary()
        {
            if (m_PlaybackTeaserTimer == null)
            {
                NewsMedia media = Medias.FirstOrDefault();
                m_NewsRepo.MarkMedia_Played(media);
                if (media != null && media.Teaser > 0)
                {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(media.Teaser);
                    m_PlaybackTeaserTimer = new Timer(timeSpan, () =>
                    {
                        m_PlaybackTeaserTimer.Stop();
                        InitTeaserExpiredCall(media);
                        ReleasePlayer();
                        LoadingItem = false;
                        _coverImage.Visibility = ViewStates.Visible;
                        _playButton.Visibility = ViewStates.Gone;
                    });
                    m_PlaybackTeaserTimer.Start();
                }
            }
        }

        /// <summary>
        /// Because this method is async void, the timer callback can start the call without
        /// awaiting it; failures are caught inside SendTeaserExpiredCall, so none reach this
        /// method.
        /// </summary>
        private async void InitTeaserExpiredCall(NewsMedia media)
        {
            await SendTeaserExpiredCall(media);
        }

        /// <summary>
        /// Any failure, including a missing News on the media, is reported to CrashHandler and not
        /// rethrown.
        /// </summary>
        private async Task SendTeaserExpiredCall(NewsMedia media)
        {
            try
            {
                ILivestreamService m_LivestreamService = Mvx.IoCProvider.Resolve<ILivestreamService>();
                await m_LivestreamService.MarkLivestream(media.News.ID);
            }
            catch (System.Exception ex)
            {
                CrashHandler.ReportCrash(ex);
            }
        }

        protected void OnCreate()
        {
            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            
            inflater.Inflate(Resource.Layout.movie_player_view, this);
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

            _progress = FindViewById<ProgressBar>(Resource.Id.progress);
            _coverImage = FindViewById<UniversalImageView>(Resource.Id.cover_image);
            _playButton = FindViewById<LinearLayout>(Resource.Id.play_button);

            // Resolved once per view; the teaser logic uses it to mark media as played.
            m_NewsRepo = Mvx.IoCProvider.Resolve<INewsRepositoryService>();

            // The audio receiver is only registered if auto-play is on when the view is built;
            // otherwise OnAudioCapabilitiesChanged never arrives.
            if (Settings.IsAutoPlayVideo)
            {
                _audioCapabilitiesReceiver = new AudioCapabilitiesReceiver(Context, this);
                _audioCapabilitiesReceiver.Register();
            }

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
        /// Acts on Up events only. For a livestream the stored position is passed without a
        /// CanExecute check. For other media the position is first refreshed from the player, or
        /// set to 0 if none exists, and only if the command can execute is a weak reference to this
        /// view stored under UniqueHash, replacing any earlier entry, before the command runs. The
        /// event is always marked handled.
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
            if (args.Event.Action == MotionEventActions.Up)
            {
                if (MediaType == NewsMedia.MediaTypes.TYPE_LIVESTREAM)
                {
                    ClickWithPosition?.Execute(_playerPosition);
                }
                else
                {
                    _playerPosition = _player?.CurrentPosition ?? 0;
                    if (ClickWithPosition?.CanExecute(_playerPosition) == true)
                    {
                        var globalWorkflow = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
                        if (globalWorkflow.HasItemFrom(UniqueHash))
                            globalWorkflow.RemoveItem(UniqueHash);
                        // A weak reference lets the workflow service reach this view without
                        // keeping a disposed view alive.
                        globalWorkflow.PutItem(UniqueHash, new WorkflowItem<WeakReference<MvxVideoPlayerView>>(UniqueHash, new WeakReference<MvxVideoPlayerView>(this)));
                        ClickWithPosition.Execute(_playerPosition);
                    }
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

        /// <summary>
        /// Auto-play needs the setting, a first media and CanPlayTeaser. An existing player is only
        /// brought back to the foreground, and a new one is built only when Source is set.
        /// Livestreams also get a fit-center cover and the one-shot teaser timer. Without
        /// auto-play, the cover is shown and the play button appears only for non-livestream media.
        /// </summary>
        public void OnBecomeVisible()
        {
            var media = Medias?.FirstOrDefault();
            if (Settings.IsAutoPlayVideo && media != null && media.CanPlayTeaser)
            {
                if (_player == null)
                {
                    if (Source != null)
                    {
                        PreparePlayer(true);
                    }
                }
                else
                {
                    _player.Backgrounded = false;
                }
                if (MediaType == NewsMedia.MediaTypes.TYPE_LIVESTREAM)
                {
                    _coverImage.SetScaleType(ImageView.ScaleType.FitCenter);
                    StartTeaserTimerIfNecessary();
                }
            }
            else
            {
                LoadingItem = false;
                _coverImage.Visibility = ViewStates.Visible;
                _playButton.Visibility = MediaType != NewsMedia.MediaTypes.TYPE_LIVESTREAM ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public void OnBecomeInvisible()
        {
            // ReleasePlayer saves the position, so the next OnBecomeVisible resumes from it.
            ReleasePlayer();
        }

        private MvxVideoPlayer.IRendererBuilder GetRendererBuilder()
        {
            string userAgent = ExoPlayerUtil.GetUserAgent(Context, "ExoPlayerMovieView");

            if (MediaType == NewsMedia.MediaTypes.TYPE_LIVESTREAM)
            {
                return new MvxHlsRendererBuilder(Context, userAgent, Source);
            }
            else
            {
                return new MvxExtractorRendererBuilder(Context, userAgent, Android.Net.Uri.Parse(Source));
            }
        }

        private void PreparePlayer(bool playWhenReady)
        {
            if (_player == null)
            {
                _player = new MvxVideoPlayer(GetRendererBuilder());
                _player.AddListener(this);
                // Seeking before Prepare starts the new player at the saved position, e.g. 12000
                // ms after a previous release there.
                _player.SeekTo(_playerPosition);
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
            // Every player in this view is muted, whether built by visibility or by an audio
            // capability change.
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
                // Pause comes before reading CurrentPosition so the saved value matches where
                // playback stopped, and both happen before Release discards the player.
                _player.PlayerControl.Pause();
                _playerPosition = _player.CurrentPosition;
                _player.Release();
                _player = null;
            }

            if (_eventLogger != null)
            {
                _eventLogger.EndSession();
                _eventLogger = null;
            }
        }

        /// <summary>
        /// Ignored while no player exists, and does not update _playerPosition, so a later rebuild
        /// seeks to the last saved position instead.
        /// </summary>
        public void SeekTo(long position)
        {
            if (_player != null)
            {
                _player.SeekTo(position);
            }
        }

        /// <summary>
        /// Preparing and buffering keep the cover up with the spinner; ready hides the cover,
        /// button and spinner; ended brings the cover back and shows the play button only for
        /// non-livestream media. Other states leave the views as they are.
        /// </summary>
        public void OnStateChanged(bool playWhenReady, int playbackState)
        {
            switch (playbackState)
            {
                case Com.Google.Android.Exoplayer.ExoPlayer.StatePreparing:
                case Com.Google.Android.Exoplayer.ExoPlayer.StateBuffering:
                    _coverImage.Visibility = ViewStates.Visible;
                    _playButton.Visibility = ViewStates.Gone;
                    LoadingItem = true;
                    break;
                case Com.Google.Android.Exoplayer.ExoPlayer.StateReady:
                    _coverImage.Visibility = ViewStates.Gone;
                    _playButton.Visibility = ViewStates.Gone;
                    LoadingItem = false;
                    break;
                case Com.Google.Android.Exoplayer.ExoPlayer.StateEnded:
                    _coverImage.Visibility = ViewStates.Visible;
                    _playButton.Visibility = MediaType != NewsMedia.MediaTypes.TYPE_LIVESTREAM ? ViewStates.Visible : ViewStates.Gone;
                    break;
                default:
                    break;
            }
        }

        public virtual void OnPlaybackPositionChanged(long positionMs, int playbackState)
        {
   
        }

        /// <summary>
        /// The base answer is false; subclasses may override it.
        /// </summary>
        protected virtual bool ShallFinishActivityOnPlaybackStateEnd()
        {
            return false;
        }

        public virtual void OnError(Exception e)
        {
            // Flags the player for Prepare on the next PreparePlayer call that finds it still
            // alive.
            _playerNeedsPrepare = true;
        }

        public void OnVideoSizeChanged(int width, int height, int unappliedRotationDegrees, float pixelWidthAspectRatio)
        {
            // The frame ratio is the displayed width over height, e.g. 1280 × 1.0 / 720 ≈ 1.78; a
            // zero height falls back to 1.
            _videoFrame.SetAspectRatio(height == 0 ? 1 : (width * pixelWidthAspectRatio) / height);
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            if (_player != null)
            {
                // Covers the case where the player was built before the SurfaceView's surface
                // existed.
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
