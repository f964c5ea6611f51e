/*
 * Started service that fetches the user's location once, saves it to Settings, pushes it to the
 * backend and then stops. OnCreate checks permission, arms a one-shot two-minute timer and
 * connects a GoogleApiClient. Once connected, it reads the last known fix and requests fused
 * updates. Whichever comes first, an update or the timer, goes through OnLocationChanged, which
 * broadcasts whether the backend update succeeded and stops the service. The failure paths
 * broadcast false and call StopSelf, so a receiver of the location-updated action hears the
 * outcome.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Quatetro.Droid.Utils;
using Quatetro.Utils;

namespace Quatetro.Droid.Services
{
    [Service]
    public class SyncLocationService : Service
        , GoogleApiClient.IConnectionCallbacks
        , GoogleApiClient.IOnConnectionFailedListener
        , ILocationListener
    {
        readonly string[] PermissionsLocation =
        {
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessFineLocation
        };

        #region Private fields

        // These variable set two intervals (and is a good practice)
        // to avoid requesting location updates too often
        // 2 min        
        static long LAST_KNOWN_LOC_FETCH_TIMER_INTERVAL_IN_MILLISECONDS = 1000 * 60 * 2;
        // 4 min
        static long UPDATE_LOC_INTERVAL_IN_MILLISECONDS = 2 * LAST_KNOWN_LOC_FETCH_TIMER_INTERVAL_IN_MILLISECONDS;
        // 2 min
        static long FASTEST_UPDATE_LOC_INTERVAL_IN_MILLISECONDS = UPDATE_LOC_INTERVAL_IN_MILLISECONDS / 2;

        const string TAG = "SyncLocationService";

        /// <summary>
        /// Holds the service itself; Initialization sets it before any other method uses it for
        /// permission checks and broadcasts.
        /// </summary>
        Context _context;

        GoogleApiClient _googleApiClient;

        LocationRequest _locationRequest;

        /// <summary>
        /// Filled by OnConnected from the fused provider. It stays null until the client connects,
        /// and the timer treats null as failure.
        /// </summary>
        Android.Locations.Location _lastKnownLocation;

        /// <summary>
        /// One-shot fallback timer; it exists only if permission was granted in Initialization.
        /// </summary>
        System.Timers.Timer _lastKnownLocationFetchTimer;

        #endregion Private fields

        #region Object lifecycle methods

        public override IBinder OnBind(Intent intent)
        {
            // Ignores all binding actions
            return null;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            Initialization();
        }

        /// <summary>
        /// The OS calls this each time StartService() is called.
        /// </summary>
        /// <param name="intent"></param>
        /// <param name="flags"></param>
        /// <param name="startId"></param>
        /// <returns></returns>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Sticky asks the system to restart the service after it is killed; setup runs again
            // in OnCreate, and the intent itself is never read.
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            // Called before Disconnect, so the removal request is issued while the client is still
            // connected; the call is not awaited.
            StopLocationUpdates();

            if (_googleApiClient != null && _googleApiClient.IsConnected)
            {
                _googleApiClient.Disconnect();
            }

            if (_lastKnownLocationFetchTimer != null)
            {
                _lastKnownLocationFetchTimer.Enabled = false;
                _lastKnownLocationFetchTimer.Stop();
                _lastKnownLocationFetchTimer.Dispose();
            }

            base.OnDestroy();
        }

        #endregion Object lifecycle methods

        #region Private methods

        /// <summary>
        /// Connects to Google location services and 
        /// gets last known location
        /// </summary>
        private void Initialization()
        {
            // 2. initialize Google Play Services

            _context = this;

            if (UtilityDroid.GetInstance().CheckLocationPermission(_context))
            {
                _lastKnownLocationFetchTimer = new System.Timers.Timer();
                _lastKnownLocationFetchTimer.Interval = LAST_KNOWN_LOC_FETCH_TIMER_INTERVAL_IN_MILLISECONDS;
                // AutoReset false makes Elapsed fire once, two minutes after creation, as a
                // fallback in case no fused update arrives first.
                _lastKnownLocationFetchTimer.AutoReset = false;
                _lastKnownLocationFetchTimer.Elapsed += OnTimedEvent;
                _lastKnownLocationFetchTimer.Enabled = true;

                BuildGoogleApiClient();
                // Connect returns at once. Setup continues in OnConnected, or, if the connection
                // fails, nothing more happens until the timer fires.
                _googleApiClient.Connect();
            }
            else
            {
                FireLocationUpdatedBroadcastReceiver(false);

                // Without permission there is no timer or client, so the service reports false and
                // ends right away.
                StopSelf();
            }
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread. The handler refreshes the last fix from a
        /// connected client, then reports it exactly as a fused update would be reported.
        /// </summary>
        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            // A null _lastKnownLocation means OnConnected never ran or found no fix, so the timer
            // gives up with false.
            if (UtilityDroid.GetInstance().CheckLocationPermission(_context) && _lastKnownLocation != null)
            {
                if (_googleApiClient != null)
                    if (_googleApiClient.IsConnected)
                        _lastKnownLocation = LocationServices.FusedLocationApi.GetLastLocation(_googleApiClient);

                OnLocationChanged(_lastKnownLocation);
            }
            else
            {
                FireLocationUpdatedBroadcastReceiver(false);
                StopSelf();
            }
        }

        /// <summary>
        /// Sends a broadcast with the location-updated action and a bool extra that tells receivers
        /// whether the backend update reported success.
        /// </summary>
        private void FireLocationUpdatedBroadcastReceiver(bool locationUpdated)
        {
            Intent i = new Intent();

            i.PutExtra(Global.ConstantsDroid.BUNDLE_EXTRAS_LOCATION_UPDATED_KEY_NAME, locationUpdated);
            i.SetAction(Global.ConstantsDroid.BROADCAST_INTENT_FILTER_ACTION_LOCATION_UPDATED);
            _context.SendBroadcast(i);
        }

        #endregion Private methods

        #region Location services implementation

        /// <summary>
        /// Use the Google API Client class to connect to 
        /// Google Play services and request the last known location
        /// </summary>
        protected void BuildGoogleApiClient()
        {
            // The service registers itself for both connection callbacks, and only the
            // LocationServices API is added.
            _googleApiClient = new GoogleApiClient.Builder(this)
                .AddConnectionCallbacks(this)
                .AddOnConnectionFailedListener(this)
                .AddApi(LocationServices.API)
                .Build();

            CreateLocationRequest();
        }

        /// <summary>
        /// LocationRequest object contains qualities of service for FusedLocationAPI
        /// https://developer.xamarin.com/recipes/android/other_ux/location_manager/get_location_updates/
        /// https://developer.android.com/reference/android/location/LocationRequest.html
        /// </summary>
        protected void CreateLocationRequest()
        {
            _locationRequest = new LocationRequest();

            // Sets the desired interval for active location updates, in milliseconds
            _locationRequest.SetInterval(UPDATE_LOC_INTERVAL_IN_MILLISECONDS);
            // Sets the fastest rate for active location updates, in milliseconds
            _locationRequest.SetFastestInterval(FASTEST_UPDATE_LOC_INTERVAL_IN_MILLISECONDS);
            // High accuracy asks the fused provider for its most precise fix, with updates about
            // every 4 minutes and never faster than one every 2 minutes.
            _locationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
        }

        public async Task StartLocationUpdates()
        {            
            try
            {
                if (UtilityDroid.GetInstance().CheckLocationPermission(_context))
                {
                    if (_googleApiClient != null && _locationRequest != null)
                    {
                        // The first update delivered here reaches OnLocationChanged, which stops
                        // the service, so in practice only one update is used.
                        await LocationServices.FusedLocationApi.RequestLocationUpdates(_googleApiClient, _locationRequest, this);
                    }
                    else
                    {
                        // A missing client or request means Initialization never built them, so
                        // the attempt ends with false.
                        FireLocationUpdatedBroadcastReceiver(false);
                        StopSelf();
                    }
                }
                else
                {
                    FireLocationUpdatedBroadcastReceiver(false);
                    StopSelf();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error while Start Location Updates in SyncLocationService");
                FireLocationUpdatedBroadcastReceiver(false);
                StopSelf();
            }
        }

        public async void StopLocationUpdates()
        {
            try
            {
                if (UtilityDroid.GetInstance().CheckLocationPermission(_context))
                {
                    if (_googleApiClient != null)
                    {
                        await LocationServices.FusedLocationApi.RemoveLocationUpdates(_googleApiClient, this);
                    }
                    else
                    {
                        FireLocationUpdatedBroadcastReceiver(false);
                        StopSelf();
                    }
                }
                else
                {
                    FireLocationUpdatedBroadcastReceiver(false);
                    StopSelf();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error while StopLocationUpdates in SyncLocationService");
                FireLocationUpdatedBroadcastReceiver(false);
                StopSelf();
            }
        }

        public async void OnConnected(Bundle connectionHint)
        {
            // The last known fix may be null if the provider has none yet; it is kept for the
            // timer, and updates are then requested.
            _lastKnownLocation = LocationServices.FusedLocationApi.GetLastLocation(_googleApiClient);

            await StartLocationUpdates();
        }

        public void OnConnectionSuspended(int cause)
        {
            // A suspended connection is simply reconnected; OnConnected then runs again and
            // requests updates again.
            _googleApiClient.Connect();
        }

        /// <summary>
        /// A failed connection leaves _lastKnownLocation null, so the timer later broadcasts false
        /// and stops the service.
        /// </summary>
        public void OnConnectionFailed(ConnectionResult result)
        {

        }

        /// <summary>
        /// Shared by fused updates and the timer; a null location skips saving and reports false.
        /// </summary>
        public async void OnLocationChanged(Android.Locations.Location location)
        {
            bool isLocationUpdated = false;
            if (location != null)
            {
                // Coordinates are saved as strings in Settings before the backend update runs.
                Settings.UserLastLat = UtilityQuatetro.SharedInstance.ConvertDoubleToString(location.Latitude);
                Settings.UserLastLong = UtilityQuatetro.SharedInstance.ConvertDoubleToString(location.Longitude);

                // Awaiting this work makes the broadcast and StopSelf below wait for the backend
                // result, which the captured isLocationUpdated holds.
                await Task.Run(async () =>
                {
                    isLocationUpdated = await ((Quatetro.Droid.App)Application).UpdateUserLocation();
                });
            }

            FireLocationUpdatedBroadcastReceiver(isLocationUpdated);

            StopSelf();
        }

        #endregion Location services implementation
    }
}
