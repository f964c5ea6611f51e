/*
 * Wraps Google Play services fused location for an activity and forwards fixes to an
 * ILocationUpdate callback. Construction builds the API client and a high-accuracy
 * LocationRequest. GetLocation asks for permission, connects, and prompts when location or GPS is
 * off. Once the client connects, OnConnected runs StartLocationUpdates, which may first report a
 * recent last-known fix (flag false) and then registers this object for live updates. Each live
 * update passes through OnLocationChanged and is reported with flag true when it beats the best
 * fix so far. StopLocationUpdates unregisters and disconnects, after which GetLocation can connect
 * again.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Java.Lang;
using Quatetro.Droid.Global;
using MvvmCross.Plugin.Network;
using System.Threading.Tasks;

namespace Quatetro.Droid.Utils
{
    public class GpsLocator : Object, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, ILocationListener
    {
        private const string TAG = "GpsLocator";

        private GoogleApiClient _googleApiClient;
        private LocationRequest _locationRequest;
        /// <summary>
        /// Best fix seen by OnLocationChanged, compared against each new one; only live updates set
        /// it, never the last-known fix from StartLocationUpdates.
        /// </summary>
        private Android.Locations.Location _currentBestLocation;
        /// <summary>
        /// Request code handed to RequestPermissions; the activity's permission-result handler
        /// receives this value.
        /// </summary>
        public const int RequestLocationId = 0;
        /// <summary>
        /// Serializes GetLocation calls; no other member takes this lock.
        /// </summary>
        private object _lockObj = new object();
        private ILocationUpdate _locationCallback;
        /// <summary>
        /// Set once updates are registered so a later OnConnected does not register again; only
        /// StopLocationUpdates clears it.
        /// </summary>
        private bool _hasRequestLocation;
        Activity _activity;
        readonly string[] PermissionsLocation =
        {
            Manifest.Permission.AccessCoarseLocation,
            Manifest.Permission.AccessFineLocation
        };
        /// <summary>
        /// Left at 0 by the two-argument constructor, which gives an update interval of 0 ms and no
        /// minimum displacement.
        /// </summary>
        long _interval;
        float _distance;


        public GpsLocator(Activity Activity, ILocationUpdate _locationCallback)
        {
            _activity = Activity;
            this._locationCallback = _locationCallback;
            Init();
        }

        public GpsLocator(Activity Activity, ILocationUpdate _locationCallback, long interval, float distance)
        {
            _activity = Activity;
            this._locationCallback = _locationCallback;
            _distance = distance;
            // Both fields must be set before Init, because Init builds the LocationRequest from
            // them.
            _interval = interval;
            Init();
        }

        private void Init()
        {
            _currentBestLocation = null;
            BuildGoogleApiClient();
        }

        public void GetLocation()
        {
            lock (_lockObj)
            {
                // Permission is checked last, so it is only requested when a client exists and is
                // not yet connected. When permission is missing, this call only starts the request
                // and returns; GetLocation must be called again once it is granted.
                if (_googleApiClient != null && !_googleApiClient.IsConnected && RequestLocationPermission())
                {
                    // Connect returns at once; fixes start from OnConnected, not here.
                    _googleApiClient.Connect();

                    // The settings prompts come after connecting and do not block it; when
                    // location is off entirely, the GPS check is skipped.
                    if (!UtilityDroid.GetInstance().IsLocationEnable(_activity))
                    {
                        UtilityDroid.GetInstance().ShowLocationDialog(_activity);
                    }
                    else if (!UtilityDroid.GetInstance().IsGPSEnable(_activity))
                    {
                        UtilityDroid.GetInstance().ShowGPSEnableDialog(_activity);
                    }
                }
            }
        }

        protected void BuildGoogleApiClient()
        {
            _googleApiClient = new GoogleApiClient.Builder(_activity)
                    .AddConnectionCallbacks(this)
                    .AddOnConnectionFailedListener(this)
                    .AddApi(LocationServices.API)
                    .Build();

            CreateLocationRequest();
        }

        protected void CreateLocationRequest()
        {
            _locationRequest = new LocationRequest();
            // The fastest interval equals the interval, so fixes are not delivered more often than
            // asked even when other apps get them sooner.
            _locationRequest.SetInterval(_interval);
            _locationRequest.SetFastestInterval(_interval);
            _locationRequest.SetSmallestDisplacement(_distance);
            _locationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
        }

        public bool RequestLocationPermission()
        {
            // Only fine location is checked, but both coarse and fine are requested, so a
            // coarse-only grant still returns false here.
            if (ContextCompat.CheckSelfPermission(_activity, Manifest.Permission.AccessFineLocation) != (int)Permission.Granted)
            {
                ActivityCompat.RequestPermissions(_activity, PermissionsLocation, RequestLocationId);
                return false;
            }
            return true;
        }

        public async Task StartLocationUpdates()
        {
            try
            {
                Android.Locations.Location initialLocation = null;
                if (_googleApiClient != null && _googleApiClient.IsConnected)
                {
                   initialLocation = LocationServices.FusedLocationApi.GetLastLocation(_googleApiClient);
                }

                // -1 marks a missing value for the checks below.
                float? accuracy = (initialLocation != null) ? (float?)initialLocation.Accuracy : -1;
                long? time = (initialLocation != null) ? (long?)initialLocation.Time : -1;

                // Cutoff for a usable last-known fix: for example, with a window of 60000 ms, a
                // fix taken 90 s ago has a Time below timems and is not reported.
                long timems = JavaSystem.CurrentTimeMillis() - ConstantsDroid.LAST_KNOWN_LOCATION_MIN_SUBTRACT_MS_FROM_CURRENT_TIME;
                if (initialLocation != null && accuracy != -1 &&
                    accuracy <= ConstantsDroid.LAST_KNOWN_LOCATION_MIN_REQ_ACCURACY_IN_METERS &&
                    time != -1 && time >= timems &&
                    UtilityDroid.GetInstance().IsCrossedRequiredTimeLimit())
                {
                    // false marks a last-known fix; OnLocationChanged passes true for live ones.
                    await _locationCallback.OnLocationUpdate(initialLocation.Latitude, initialLocation.Longitude, false);
                }
                // Updates are registered whether or not a last-known fix was reported.
                if (!_hasRequestLocation && _googleApiClient != null && _googleApiClient.IsConnected && _locationRequest != null)
                {
                    _hasRequestLocation = true;
                   await LocationServices.FusedLocationApi.RequestLocationUpdates(_googleApiClient, _locationRequest, this);
                }
            }
            catch (System.Exception)
            {
                // Any failure in the last-fix check, the callback or the registration ends here
                // and is only written to the console.
                System.Console.WriteLine("Error while Start Location Updates in GpsLocator");
            }
        }

        public async Task StopLocationUpdates()
        {
            try
            {
                // Cleared first so a later connection can register again even if the removal
                // throws.
                _hasRequestLocation = false;
                if (_googleApiClient != null && _googleApiClient.IsConnected)
                {
                   await LocationServices.FusedLocationApi.RemoveLocationUpdates(_googleApiClient, this);
                    // Disconnecting makes IsConnected false, which lets GetLocation connect again.
                    _googleApiClient.Disconnect();
                }
            }
            catch (System.Exception)
            {
                System.Console.WriteLine("Error while StopLocationUpdates in GpsLocator");
            }
        }

        /// <summary>
        /// async void because the client invokes it; StartLocationUpdates catches its own errors.
        /// </summary>
        public async void OnConnected(Bundle connectionHint)
        {
            await StartLocationUpdates();
        }

        public void OnConnectionSuspended(int cause)
        {
            // Reopens a suspended connection; OnConnected then runs again, and _hasRequestLocation
            // prevents a second registration.
            _googleApiClient.Connect();
        }

        /// <summary>
        /// No action is taken; a failed connection is retried only by a later GetLocation.
        /// </summary>
        public void OnConnectionFailed(ConnectionResult result)
        {

        }

        public async void OnLocationChanged(Android.Locations.Location location)
        {
            bool isUpdate = UtilityDroid.GetInstance().IsBetterLocation(location, _currentBestLocation);
            if (isUpdate)
            {
                // The best fix advances even when the time limit below blocks the report.
                _currentBestLocation = location;
            }
            if (location != null && _locationCallback != null && isUpdate && UtilityDroid.GetInstance().IsCrossedRequiredTimeLimit())
            {
                await _locationCallback.OnLocationUpdate(location.Latitude, location.Longitude, true);
            }
        }
    }

}
