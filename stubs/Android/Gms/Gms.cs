// Stand-in for Xamarin.GooglePlayServices (Base, Location, Places, Maps, Gcm, Iid): plain services (a client that connects, the device's position as the host hands it, kept GCM tasks, a locally made instance token, a map that draws nothing); Google's services are not rebuilt.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object { }

    public class GooglePlayServicesNotAvailableException : Java.Lang.Exception { }
    public class GooglePlayServicesRepairableException : Java.Lang.Exception { }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object { }

    public abstract class GoogleApiClient : Java.Lang.Object
    {
        public abstract bool IsConnected { get; }
        public abstract void Connect();
        public abstract void Disconnect();

        public sealed class Builder : Java.Lang.Object
        {
            private IConnectionCallbacks m_Callbacks;
            public Builder(Context context) { }
            public Builder AddApi(Api api) => this;
            public Builder AddConnectionCallbacks(IConnectionCallbacks listener) { m_Callbacks = listener; return this; }
            /// <summary>
            /// The failure listener is dropped, since this stub's client never fails to connect.
            /// </summary>
            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) => this;
            public GoogleApiClient Build() => new PlayServicesClient(m_Callbacks);
        }

        // Google Play services are there: the client connects at once.
        private sealed class PlayServicesClient : GoogleApiClient
        {
            private readonly IConnectionCallbacks m_Callbacks;
            public PlayServicesClient(IConnectionCallbacks callbacks) { m_Callbacks = callbacks; }
            public override bool IsConnected => m_Connected;
            private bool m_Connected;
            /// <summary>
            /// Unlike Google's client, which connects in the background and calls OnConnected
            /// later, this one calls OnConnected with a null hint before Connect returns, and it
            /// never fails.
            /// </summary>
            public override void Connect()
            {
                m_Connected = true;
                m_Callbacks?.OnConnected(null);
            }
            public override void Disconnect() => m_Connected = false;
        }

        public interface IConnectionCallbacks
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }

        public interface IOnConnectionFailedListener { void OnConnectionFailed(Common.ConnectionResult result); }
    }
}

namespace Android.Gms.Location
{
    public interface ILocationListener { void OnLocationChanged(Android.Locations.Location location); }

    public interface IFusedLocationProviderApi
    {
        Android.Locations.Location GetLastLocation(Common.Apis.GoogleApiClient client);
        System.Threading.Tasks.Task RequestLocationUpdates(Common.Apis.GoogleApiClient client, LocationRequest request, ILocationListener listener);
        System.Threading.Tasks.Task RemoveLocationUpdates(Common.Apis.GoogleApiClient client, ILocationListener listener);
    }

    public sealed class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;
        public LocationRequest SetFastestInterval(long millis) => this;
        public LocationRequest SetInterval(long millis) => this;
        public LocationRequest SetPriority(int priority) => this;
        public LocationRequest SetSmallestDisplacement(float smallestDisplacementMeters) => this;
    }

    public class LocationServices : Java.Lang.Object
    {
        public static Common.Apis.Api API { get; } = new Common.Apis.Api();
        public static IFusedLocationProviderApi FusedLocationApi => FusedLocationProvider.Device;
    }

    /// <summary>
    /// The device's position: a fix handed to the device (Fix) goes to every listener the app
    /// registered and is the last known location.
    /// </summary>
    public sealed class FusedLocationProvider : Java.Lang.Object, IFusedLocationProviderApi
    {
        private readonly System.Collections.Generic.List<ILocationListener> m_Listeners = new System.Collections.Generic.List<ILocationListener>();
        private Android.Locations.Location m_Last;
        public static FusedLocationProvider Device { get; } = new FusedLocationProvider();
        public Android.Locations.Location GetLastLocation(Common.Apis.GoogleApiClient client) => m_Last;
        /// <summary>
        /// The request's interval, priority and displacement are ignored, so each Fix reaches every
        /// listener at once. A listener registered twice is kept twice and gets each fix twice,
        /// whereas Google's provider replaces an earlier request for the same listener.
        /// RemoveLocationUpdates drops only one copy.
        /// </summary>
        public System.Threading.Tasks.Task RequestLocationUpdates(Common.Apis.GoogleApiClient client, LocationRequest request, ILocationListener listener)
        {
            lock (m_Listeners) m_Listeners.Add(listener);
            return System.Threading.Tasks.Task.CompletedTask;
        }
        public System.Threading.Tasks.Task RemoveLocationUpdates(Common.Apis.GoogleApiClient client, ILocationListener listener)
        {
            lock (m_Listeners) m_Listeners.Remove(listener);
            return System.Threading.Tasks.Task.CompletedTask;
        }
        public void Fix(double latitude, double longitude)
        {
            m_Last = new Android.Locations.Location { Latitude = latitude, Longitude = longitude, Accuracy = 10, Time = Java.Lang.JavaSystem.CurrentTimeMillis() };
            ILocationListener[] listeners;
            lock (m_Listeners) listeners = m_Listeners.ToArray();
            foreach (var listener in listeners)
                listener.OnLocationChanged(m_Last);
        }
    }
}

namespace Android.Gms.Location.Places
{
    public interface IPlace : IJavaObject { Maps.Model.LatLng LatLng { get; } Java.Lang.ICharSequence NameFormatted { get; } }
}

namespace Android.Gms.Location.Places.UI
{
    public class PlaceAutocomplete : Java.Lang.Object
    {
        public const int ModeFullscreen = 1;
        /// <summary>
        /// GetPlace and GetStatus always give null, and IntentBuilder.Build gives a null intent.
        /// Play services builds the autocomplete intent and reads the chosen place and status back
        /// from its result.
        /// </summary>
        public static IPlace GetPlace(Context context, Intent intent) => null;
        public static Java.Lang.Object GetStatus(Context context, Intent intent) => null;
        public class IntentBuilder : Java.Lang.Object
        {
            public IntentBuilder(int mode) { }
            public Intent Build(global::Android.App.Activity activity) => null;
        }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback { void OnMapReady(GoogleMap googleMap); }

    public sealed class CameraUpdate : Java.Lang.Object { }

    public sealed class CameraUpdateFactory : Java.Lang.Object { public static CameraUpdate NewCameraPosition(Model.CameraPosition cameraPosition) => new CameraUpdate(); }

    public sealed class UiSettings : Java.Lang.Object { public bool ZoomControlsEnabled { get; set; } }

    // Plain stand-in for the map renderer: it is ready at once, keeps its markers' positions and
    // draws nothing.
    public sealed class GoogleMap : Java.Lang.Object
    {
        public UiSettings UiSettings { get; } = new UiSettings();
        public Model.Marker AddMarker(Model.MarkerOptions options) => new Model.Marker(options.Position);
        /// <summary>
        /// AnimateCamera ignores the update, and MapClick and MarkerDragEnd are never raised; their
        /// Point and Marker are always null.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) { }
        public event EventHandler<MapClickEventArgs> MapClick;
        public event EventHandler<MarkerDragEndEventArgs> MarkerDragEnd;
        public class MapClickEventArgs : EventArgs { public Model.LatLng Point => null; }
        public class MarkerDragEndEventArgs : EventArgs { public Model.Marker Marker => null; }
    }

    [Register("com/google/android/gms/maps/MapFragment")]
    public class MapFragment : global::Android.App.Fragment { public void GetMapAsync(IOnMapReadyCallback callback) => callback.OnMapReady(new GoogleMap()); }
}

namespace Android.Gms.Maps.Model
{
    public sealed class BitmapDescriptor : Java.Lang.Object { }

    public sealed class BitmapDescriptorFactory : Java.Lang.Object { public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(); }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public static Builder InvokeBuilder() => new Builder();
        public sealed class Builder : Java.Lang.Object
        {
            public Builder Target(LatLng location) => this;
            public Builder Zoom(float zoom) => this;
            public CameraPosition Build() => new CameraPosition();
        }
    }

    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    /// <summary>
    /// A marker's position never changes and Remove does nothing, whereas a real marker moves when
    /// dragged and Remove takes it off the map.
    /// </summary>
    public sealed class Marker : Java.Lang.Object { internal Marker(LatLng position) { Position = position; } public LatLng Position { get; } public void Remove() { } }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public MarkerOptions Draggable(bool draggable) => this;
        public MarkerOptions SetIcon(BitmapDescriptor iconDescriptor) => this;
        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        internal LatLng Position { get; private set; }
    }
}

namespace Android.Gms.Gcm
{
    public class GoogleCloudMessaging : Java.Lang.Object { public const string InstanceIdScope = "GCM"; }

    // A task keeps the service that runs it and its tag.
    public class Task : Java.Lang.Object
    {
        public const int NetworkStateConnected = 0;
        public Type Service { get; private set; }
        public string Tag { get; private set; }
        public abstract class Builder : Java.Lang.Object
        {
            private Type m_Service;
            private string m_Tag;
            public virtual Task Build() => null;
            protected Task Build(Task task)
            {
                task.Service = m_Service;
                task.Tag = m_Tag;
                return task;
            }
            public virtual Builder SetService(Java.Lang.Class gcmTaskService) { m_Service = gcmTaskService.Type; return this; }
            /// <summary>
            /// SetRequiredNetwork here, and SetExecutionWindow on one-off tasks, are ignored; a
            /// task runs only when the host calls RunScheduled.
            /// </summary>
            public virtual Builder SetRequiredNetwork(int requiredNetworkState) => this;
            public virtual Builder SetTag(string tag) { m_Tag = tag; return this; }
        }
    }

    public class OneoffTask : Task
    {
        public new class Builder : Task.Builder
        {
            public Builder SetExecutionWindow(long windowStartDelaySeconds, long windowEndDelaySeconds) => this;
            public override Task Build() => Build(new OneoffTask());
        }
    }

    public class PeriodicTask : Task
    {
        public long Period { get; private set; }
        public new class Builder : Task.Builder
        {
            private long m_Period;
            public Builder SetPeriod(long periodInSeconds) { m_Period = periodInSeconds; return this; }
            public override Task Build() => Build(new PeriodicTask { Period = m_Period });
        }
    }

    public class TaskParams : Java.Lang.Object
    {
        public TaskParams(string tag) { Tag = tag; }
        public string Tag { get; }
    }

    // Keeps the scheduled tasks, one per tag (scheduling a tag again replaces its task).
    public class GcmNetworkManager : Java.Lang.Object
    {
        public const int ResultSuccess = 0;
        public const int ResultReschedule = 1;
        public const int ResultFailure = 2;
        private static readonly GcmNetworkManager s_Instance = new GcmNetworkManager();
        private readonly System.Collections.Generic.Dictionary<string, Task> m_Tasks = new System.Collections.Generic.Dictionary<string, Task>();
        public static GcmNetworkManager GetInstance(Context context) => s_Instance;
        public void Schedule(Task task) { lock (m_Tasks) m_Tasks[task.Tag ?? ""] = task; }
        public static Task[] Scheduled { get { lock (s_Instance.m_Tasks) return System.Linq.Enumerable.ToArray(s_Instance.m_Tasks.Values); } }

        /// <summary>
        /// Runs each scheduled task once, as Google Play services does when it is due: its
        /// service is created and runs it; the results, by tag.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, int> RunScheduled()
        {
            var results = new System.Collections.Generic.Dictionary<string, int>();
            foreach (var task in Scheduled)
            {
                var service = (GcmTaskService)Activator.CreateInstance(task.Service, true);
                service.OnCreate();
                results[task.Tag] = service.OnRunTask(new TaskParams(task.Tag));
                service.OnDestroy();
            }
            return results;
        }
    }

    public abstract class GcmTaskService : global::Android.App.Service
    {
        public GcmTaskService() { }
        protected GcmTaskService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract int OnRunTask(TaskParams @params);
    }

    public abstract class GcmListenerService : global::Android.App.Service
    {
        public GcmListenerService() { }
        protected GcmListenerService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnMessageReceived(string from, Bundle data) { }
    }
}

namespace Android.Gms.Iid
{
    // Plain stand-in for Google's instance ID: a token made on this device, new after each delete.
    public class InstanceID : Java.Lang.Object
    {
        private static readonly InstanceID s_Instance = new InstanceID();
        private string m_Token;
        public static InstanceID GetInstance(Context context) => s_Instance;
        public void DeleteInstanceID() { m_Token = null; }
        /// <summary>
        /// The same token is returned for any sender, scope and extras, made locally with no
        /// network call. Google's instance ID gets its tokens from its servers per sender and
        /// scope.
        /// </summary>
        public string GetToken(string authorizedEntity, string scope, Bundle extras) => m_Token ?? (m_Token = Guid.NewGuid().ToString("N"));
    }

    public class InstanceIDListenerService : global::Android.App.Service
    {
        public InstanceIDListenerService() { }
        protected InstanceIDListenerService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnTokenRefresh() { }
    }
}
