/*
 * Implements the player's listener interfaces so that each callback becomes one log line under a
 * single tag. A stopwatch, restarted by StartSession and stopped by EndSession, supplies the
 * elapsed-time stamp that most lines carry. Before the first StartSession the stopwatch reads
 * zero, so stamps show "0.00". After EndSession they stay frozen at the end time. Playback state
 * codes are shortened to one letter by GetStateString.
 */
using System.Diagnostics;
using System.Globalization;
using Android.Util;
using Exception = Java.Lang.Exception;

namespace Quatetro.Droid.Controls.ExoPlayer
{
    /// <summary>
    /// Writes what a player reports to the debug log, each line stamped with the seconds since
    /// StartSession. Errors go to the error log.
    /// </summary>
    public class MvxVideoPlayerEventLogger : MvxVideoPlayer.IListener, MvxVideoPlayer.IInfoListener, MvxVideoPlayer.IInternalErrorListener
    {
        private const string Tag = "MvxVideoPlayer";

        /// <summary>
        /// Milliseconds are divided by 1000f and rounded to two places, so 999 ms is shown as
        /// "1.00".
        /// </summary>
        private readonly Stopwatch m_SessionClock = new Stopwatch();

        public void StartSession()
        {
            // Restart sets the clock to zero and starts it, so a new session does not add to the
            // previous session's time.
            m_SessionClock.Restart();
            Log.Debug(Tag, "start [0]");
        }

        public void EndSession()
        {
            // The line is logged before Stop, so it carries the session's final elapsed time.
            Log.Debug(Tag, "end [" + SessionTimeString + "]");
            m_SessionClock.Stop();
        }

        /// <summary>
        /// Seconds since StartSession with two decimals, e.g. "1.25".
        /// </summary>
        public string SessionTimeString => (m_SessionClock.ElapsedMilliseconds / 1000f).ToString("0.00", CultureInfo.InvariantCulture);

        public void OnStateChanged(bool playWhenReady, int playbackState)
        {
            // A bool is written as "True" or "False", so a ready player that is set to play gives
            // "state [3.40, True, R]".
            Log.Debug(Tag, "state [" + SessionTimeString + ", " + playWhenReady + ", " + GetStateString(playbackState) + "]");
        }

        public void OnError(Exception e)
        {
            Log.Error(Tag, "playerFailed [" + SessionTimeString + "] " + e);
        }

        public void OnVideoSizeChanged(int width, int height, int unappliedRotationDegrees, float pixelWidthHeightRatio)
        {
            // This is the only line without a session stamp. The ratio uses the invariant culture,
            // so its decimal point is "." in any locale.
            Log.Debug(Tag, "videoSizeChanged [" + width + ", " + height + ", " + unappliedRotationDegrees + ", "
                + pixelWidthHeightRatio.ToString(CultureInfo.InvariantCulture) + "]");
        }

        public void OnDroppedFrames(int count, long elapsed)
        {
            Log.Debug(Tag, "droppedFrames [" + SessionTimeString + ", " + count + "]");
        }

        public void OnBandwidthSample(int elapsedMs, long bytes, long bitrateEstimate)
        {
            // For example, 50000 bytes over 400 ms at an estimate of 1000000 gives "bandwidth
            // [1.25, 50000, 400ms, 1000000bps]".
            Log.Debug(Tag, "bandwidth [" + SessionTimeString + ", " + bytes + ", " + elapsedMs + "ms, " + bitrateEstimate + "bps]");
        }

        public void OnRendererInitializationError(Exception e)
        {
            Log.Error(Tag, "internalError [" + SessionTimeString + ", rendererInitError] " + e);
        }

        public void OnDecoderInitializationError(Exception e)
        {
            Log.Error(Tag, "internalError [" + SessionTimeString + ", decoderInitializationError] " + e);
        }

        /// <summary>
        /// The short name of a player state: I(dle), P(reparing), B(uffering), R(eady), E(nded),
        /// or ? for any other value.
        /// </summary>
        public static string GetStateString(int state)
        {
            switch (state)
            {
                case Com.Google.Android.Exoplayer.ExoPlayer.StateBuffering:
                    return "B";
                case Com.Google.Android.Exoplayer.ExoPlayer.StateEnded:
                    return "E";
                case Com.Google.Android.Exoplayer.ExoPlayer.StateIdle:
                    return "I";
                case Com.Google.Android.Exoplayer.ExoPlayer.StatePreparing:
                    return "P";
                case Com.Google.Android.Exoplayer.ExoPlayer.StateReady:
                    return "R";
                default:
                    return "?";
            }
        }
    }
}
