/*
 * Splash activity that plays a looping intro video from a raw resource on a full-screen
 * SurfaceView. OnCreate configures the MediaPlayer and registers for surface callbacks. Once the
 * surface exists, SurfaceCreated loads and prepares the video, and OnPrepared sizes the view to
 * the video's aspect ratio and starts playback when Settings.AutoPlayIntroVideoEnable is on.
 * OnPause and OnResume track m_Video_Paused so playback resumes after an interruption. A load
 * failure or MediaPlayer error is logged, and the view model's DisplayStartCommand runs instead.
 */
using Android.App;
using Android.Content.PM;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Quatetro.Utils;
using Quatetro.ViewModels;
using System;
using MvvmCross;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.IoC;
using MvvmCross.Logging;

namespace Quatetro.Droid.Views
{
    [Activity(Label = "SplashScreen", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class SplashView : MvxActivity<SplashViewModel>, MediaPlayer.IOnPreparedListener,
                              MediaPlayer.IOnCompletionListener, ISurfaceHolderCallback, MediaPlayer.IOnErrorListener
    {
        private SurfaceView vid_Splash = null;
        private ISurfaceHolder m_holder = null;
        private MediaPlayer m_player = null;
        private Button btn_continue = null;
        /// <summary>
        /// Set only when OnPause actually paused a playing video, so OnResume restarts playback
        /// only in that case.
        /// </summary>
        private bool m_Video_Paused;

        /// <summary>
        /// Display.GetSize is missing on very old Android versions; there NoSuchMethodError is
        /// caught and the legacy Width and Height properties are used.
        /// </summary>
        static Android.Graphics.Point GetDisplaySize(Android.Views.Display display)
        {
            var point = new Android.Graphics.Point();
            try
            {
                display.GetSize(point);
            }
            catch (Java.Lang.NoSuchMethodError)
            { // Older device
                point.X = display.Width;
                point.Y = display.Height;
            }
            return point;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_splash);

            vid_Splash = FindViewById<SurfaceView>(Resource.Id.vid_Splash);
            m_holder = vid_Splash.Holder;
            m_holder.AddCallback(this);
            m_holder.SetType(SurfaceType.PushBuffers);
            m_player = new MediaPlayer();
            m_player.SetOnPreparedListener(this);
            m_player.SetOnCompletionListener(this);
            m_player.SetScreenOnWhilePlaying(true);
            // With looping on, OnCompletion is not reached during normal playback.
            m_player.Looping = true;
            m_player.SetOnErrorListener(this);

            btn_continue = FindViewById<Button>(Resource.Id.btn_continue);

            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

            Mvx.IoCProvider.ConstructAndRegisterSingleton<Plugin.Toasts.IToastNotificator, Plugin.Toasts.ToastNotification>();
            Plugin.Toasts.ToastNotification.Init(this);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The click handler is attached here and detached in OnPause, so it is registered
            // exactly once while the activity is resumed.
            btn_continue.Click += btn_continue_Click;
            if (m_player != null && m_Video_Paused && !m_player.IsPlaying)
            {
                m_player.Start();
                m_Video_Paused = false;
            }

            // With autoplay off, playback is stopped on every resume, even right after the restart
            // above.
            if (!Settings.AutoPlayIntroVideoEnable)
            {
                m_player.Stop();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            btn_continue.Click -= btn_continue_Click;
            if (m_player != null && m_player.IsPlaying)
            {
                m_player.Pause();
                m_Video_Paused = true;
            }
        }

        /// <summary>
        /// Only stops playback, and does nothing when the video is not playing.
        /// </summary>
        void btn_continue_Click(object sender, EventArgs e)
        {
            if (m_player != null && m_player.IsPlaying)
                m_player.Stop();
        }

        void MediaPlayer.IOnPreparedListener.OnPrepared(MediaPlayer mp)
        {
            var videoWidth = mp.VideoWidth;
            var videoHeight = mp.VideoHeight;
            var videoProportion = (float)videoWidth / (float)videoHeight;

            var display = WindowManager.DefaultDisplay;
            var size = GetDisplaySize(display);
            var screenWidth = size.X;
            var screenHeight = size.Y;
            var screenProportion = (float)screenWidth / (float)screenHeight;

            ViewGroup.LayoutParams lp = vid_Splash.LayoutParameters;

            lp.Width = screenWidth;
            // Height is derived from the screen width and the video's aspect ratio. For example, a
            // 1280x720 video has a proportion of 1.777..., so on a 1080-pixel-wide screen the
            // height becomes (int)(1080 / 1.777...) = 607.
            lp.Height = (int)((float)screenWidth / videoProportion);

            vid_Splash.LayoutParameters = lp;

            // Playback starts only here, once the player is prepared, and only if autoplay is
            // enabled and the video is not already playing.
            if (!mp.IsPlaying && Settings.AutoPlayIntroVideoEnable)
                mp.Start();
        }

        void MediaPlayer.IOnCompletionListener.OnCompletion(MediaPlayer mp)
        {

        }

        void ISurfaceHolderCallback.SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
        {

        }

        void ISurfaceHolderCallback.SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                // Builds an android.resource URI from the package name and the raw resource id of
                // the startup video.
                Android.Net.Uri uri = Android.Net.Uri.Parse("android.resource://" + this.PackageName + "/" + Resource.Raw.startup);
                m_player.SetDataSource(this, uri);
                m_player.SetDisplay(m_holder);
                // Prepare is synchronous and blocks the UI thread until the video can play.
                m_player.Prepare();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error("Failed to load splash video! SurfaceCreated failed: " + ex.ToString());
                // Any failure while loading moves on past the splash by running the start command;
                // the null-conditional call skips this if the command is null.
                this.ViewModel.DisplayStartCommand?.Execute(null);
            }
        }

        void ISurfaceHolderCallback.SurfaceDestroyed(ISurfaceHolder holder)
        {

        }

        bool MediaPlayer.IOnErrorListener.OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra)
        {
            Mvx.IoCProvider.Resolve<IMvxLog>().Error("Failed to load splash video! MediaError: " + what.ToString() + " Extra: " + extra.ToString());
            this.ViewModel.DisplayStartCommand?.Execute(null);
            // Returning true marks the error as handled, so MediaPlayer does not go on to call
            // OnCompletion.
            return true;
        }
    }

}
