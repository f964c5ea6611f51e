using System;
using System.Globalization;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Support.V4.Content;
using CocosSharp;
using MvvmCross;
using Quatetro.Services;
using Quatetro.Utils;

namespace Quatetro.Droid.Utils
{
    /// <summary>
    /// Android helpers of the radar and the location code: logging, the busy dialog, location
    /// permission and providers, distances and bearings between coordinates, and unit conversions.
    /// </summary>
    public class UtilityDroid
    {
        private const double EARTH_RADIUS_IN_METERS = 6371000;

        /// <summary>
        /// Two minutes: a fix this much newer than the current best one replaces it.
        /// </summary>
        private const long SIGNIFICANTLY_NEWER_MS = 2 * 60 * 1000;

        private static UtilityDroid s_Instance;

        private ProgressDialog m_ProgressDialog;

        public static UtilityDroid GetInstance()
        {
            return s_Instance ?? (s_Instance = new UtilityDroid());
        }

        public void ShowErrorLog(string tag, string method, string message)
        {
            Android.Util.Log.Error(tag, method + ": " + message);
        }

        public void ShowProgDialog(Activity activity, string message)
        {
            HideProgressDialog();
            m_ProgressDialog = new ProgressDialog(activity);
            m_ProgressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            m_ProgressDialog.SetMessage(message);
            m_ProgressDialog.SetCancelable(false);
            m_ProgressDialog.Show();
        }

        public void HideProgressDialog()
        {
            if (m_ProgressDialog != null && m_ProgressDialog.IsShowing)
            {
                m_ProgressDialog.Dismiss();
            }
            m_ProgressDialog = null;
        }

        /// <summary>
        /// Great-circle distance in metres (haversine).
        /// </summary>
        public double CalculateDistanceLatLong(double lat1, double lng1, double lat2, double lng2)
        {
            double dLat = ToRadians(lat2 - lat1);
            double dLng = ToRadians(lng2 - lng1);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                       + Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return EARTH_RADIUS_IN_METERS * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>
        /// Compass bearing in degrees (0 north, clockwise, 0 to 360) from origin to target; each point
        /// holds latitude in X and longitude in Y.
        /// </summary>
        public double BearingAngle(CCPoint target, CCPoint origin)
        {
            double lat1 = ToRadians(origin.X);
            double lat2 = ToRadians(target.X);
            double dLng = ToRadians(target.Y - origin.Y);
            double y = Math.Sin(dLng) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLng);
            return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
        }

        public bool CheckLocationPermission(Context context)
        {
            return ContextCompat.CheckSelfPermission(context, Manifest.Permission.AccessFineLocation) == (int)Permission.Granted;
        }

        public bool IsLocationEnable(Activity activity)
        {
            var manager = activity.GetSystemService<LocationManager>(Context.LocationService);
            return manager != null && (manager.IsProviderEnabled(LocationManager.GpsProvider) || manager.IsProviderEnabled(LocationManager.NetworkProvider));
        }

        public bool IsGPSEnable(Activity activity)
        {
            var manager = activity.GetSystemService<LocationManager>(Context.LocationService);
            return manager != null && manager.IsProviderEnabled(LocationManager.GpsProvider);
        }

        public void ShowLocationDialog(Activity activity)
        {
            ShowSettingsDialog(activity, "location_disabled");
        }

        public void ShowGPSEnableDialog(Activity activity)
        {
            ShowSettingsDialog(activity, "gps_disabled");
        }

        /// <summary>
        /// Asks the user to turn the location on; the positive button opens the location settings.
        /// </summary>
        private void ShowSettingsDialog(Activity activity, string key)
        {
            var lang = Mvx.IoCProvider.Resolve<ILangService>();
            new AlertDialog.Builder(activity)
                .SetTitle(lang.GetText(key + "_title"))
                .SetMessage(lang.GetText(key + "_message"))
                .SetPositiveButton(lang.GetText("settings"), (sender, e) => activity.StartActivity(new Intent("android.settings.LOCATION_SOURCE_SETTINGS")))
                .SetNegativeButton(lang.GetText("cancel"), (sender, e) => { })
                .Create()
                .Show();
        }

        /// <summary>
        /// True when the last stored location update is at least one update interval old.
        /// </summary>
        public bool IsCrossedRequiredTimeLimit()
        {
            long nowSeconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return nowSeconds - Settings.LastLocationUpdateTime >= Constants.GPS_LOCATION_UPDATE_INTERVAL / 1000;
        }

        /// <summary>
        /// Whether a new fix is better than the current best: much newer wins, much older loses,
        /// otherwise the more accurate one, or a newer one that is not much less accurate.
        /// </summary>
        public bool IsBetterLocation(Android.Locations.Location location, Android.Locations.Location currentBestLocation)
        {
            if (location == null)
                return false;
            if (currentBestLocation == null)
                return true;

            long timeDelta = location.Time - currentBestLocation.Time;
            if (timeDelta > SIGNIFICANTLY_NEWER_MS)
                return true;
            if (timeDelta < -SIGNIFICANTLY_NEWER_MS)
                return false;

            int accuracyDelta = (int)(location.Accuracy - currentBestLocation.Accuracy);
            bool isNewer = timeDelta > 0;
            if (accuracyDelta < 0)
                return true;
            if (isNewer && accuracyDelta == 0)
                return true;
            return isNewer && accuracyDelta <= 200;
        }

        /// <summary>
        /// Reads a number stored with UtilityQuatetro.ConvertDoubleToString; 0 when there is none.
        /// </summary>
        public double ConvertStringToDouble(string value)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        public int ConvertPixelsToDp(int pixels)
        {
            return (int)Math.Round(pixels / Density());
        }

        public int ConvertDpToPx(int dp)
        {
            return (int)Math.Round(dp * Density());
        }

        public static bool IsNetworkAvailable(Context context)
        {
            return Connectivity.IsConnected;
        }

        private static float Density()
        {
            var metrics = Application.Context.Resources.DisplayMetrics;
            return (int)metrics.DensityDpi / 160f;
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
