/*
 * Serves as the Android application object: it keeps a static reference to itself, logs unhandled
 * exceptions, records the UI language and device type, and configures the Universal Image Loader
 * caches. It binds to the Java MultiDexApplication class through JNI, so it can be built either by
 * the runtime through the handle constructor or from managed code through the default constructor.
 * It also manages GPS. StartGPS creates one shared GpsLocator and passes this object as its
 * location callback, and StopGPS releases that locator. OnLocationUpdate saves each fix to
 * Settings, sends it to the web service through UpdateUserLocation, then raises LocationEvent.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Com.Nostra13.Universalimageloader.Cache.Disc;
using Com.Nostra13.Universalimageloader.Cache.Disc.Impl;
using Com.Nostra13.Universalimageloader.Cache.Disc.Naming;
using Com.Nostra13.Universalimageloader.Cache.Memory;
using Com.Nostra13.Universalimageloader.Cache.Memory.Impl;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Decode;
using Com.Nostra13.Universalimageloader.Core.Display;
using Com.Nostra13.Universalimageloader.Core.Download;
using Com.Nostra13.Universalimageloader.Utils;
using Joker;
using Quatetro.Droid.Global;
using Quatetro.Droid.Utils;
using Quatetro.RadarWebService.WebService;
using Quatetro.Utils;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using Plugin.CurrentActivity;
using Java.Util;
using Java.Interop;
using Android.Telephony;

namespace Quatetro.Droid
{
    [Application(LargeHeap = true)]
    [Register("android/support/multidex/MultiDexApplication", DoNotGenerateAcw = true)]
    public class App : MvxAppCompatApplication<Setup, Quatetro.App>, ILocationUpdate
    {
        /// <summary>
        /// Ties this managed type to the Java class name for the JNI binding layer.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers("android/support/multidex/MultiDexApplication", typeof(App));

        /// <summary>
        /// Filled by JNIEnv.FindClass the first time class_ref is read, then reused.
        /// </summary>
        internal static IntPtr java_class_handle;

        /// <summary>
        /// Java constructor method ID, looked up lazily by the default constructor and cached for
        /// every later instance.
        /// </summary>
        private static IntPtr id_ctor;

        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("android/support/multidex/MultiDexApplication", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(App); }
        }

        /// <summary>
        /// Assigned in the handle constructor, and in the default constructor only when no Java
        /// peer exists yet.
        /// </summary>
        public static new App Current { get; private set; }

        private readonly string TAG = "WorkingDog";

        /// <summary>
        /// Cleared back to an empty string by ResetApplicationInstance.
        /// </summary>
        public string UserLocation = "";

        /// <summary>
        /// Null until StartGPS runs, and set back to null once StopGPS has finished stopping
        /// updates.
        /// </summary>
        public GpsLocator GPSLocator;

        public bool IsRequiredLoadingDialog;

        public bool IsSetLocationManually;

        public double lat { get; set; }

        public double lng { get; set; }

        /// <summary>
        /// OnLocationUpdate raises this with refreshRadar set to true after each fix.
        /// </summary>
        public event EventHandler LocationEvent;

        public delegate void EventHandler(object sender, bool refreshRadar);

        [Register(".ctor", "()V", "", DoNotGenerateAcw = true)]
        public App()
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Init runs before the handle check, so the exception handler, language, device type
            // and image loader are set up on every path through this constructor.
            Init();

            // A non-zero handle means the Java object already exists, so the constructor returns
            // without creating one or setting Current.
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            Current = this;

            // A subclass creates its Java instance from its own type, so its own Java wrapper is
            // used rather than the base class.
            if (GetType() != typeof(App))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), "()V"), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, "()V");
                return;
            }

            if (id_ctor == IntPtr.Zero)
            {
                id_ctor = JNIEnv.GetMethodID(class_ref, "<init>", "()V");
            }

            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor);
        }

        /// <summary>
        /// The runtime calls this when Java creates the application. Current is set before Init
        /// runs.
        /// </summary>
        protected App(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Current = this;
            Init();
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the handler that Init added, so a disposed instance no longer receives
            // unhandled exceptions.
            AndroidEnvironment.UnhandledExceptionRaiser -= Quatetro_UnhandledExceptionHandler;
            base.Dispose(disposing);
        }

        private void Quatetro_UnhandledExceptionHandler(object sender, RaiseThrowableEventArgs e)
        {
            // Logs the full exception text through the MvvmCross logger, then rethrows so the
            // failure still propagates.
            string errorMessage = e.Exception.ToLongString();
            Mvx.IoCProvider.Resolve<IMvxLog>().Error(errorMessage);
            throw e.Exception;
        }

        void Init()
        {
            AndroidEnvironment.UnhandledExceptionRaiser += Quatetro_UnhandledExceptionHandler;

            // Stores the default locale's language code, for example "en".
            Joker.App.CurrentLanguage = Locale.Default.Language;

            SetDeviceType();
            InitImageLoader();
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Registers with the CurrentActivity plugin after base setup, so the foreground
            // activity can be looked up later.
            CrossCurrentActivity.Current.Init(this);
        }

        public void SetDeviceType()
        {
            Constants.DeviceType = "ANDROID";
        }

        public void ResetApplicationInstance()
        {
            UserLocation = "";
            // Zero clears the radar latitude and longitude filters.
            Settings.RadarLatFilter = 0;
            Settings.RadarLongFilter = 0;
        }

        protected void InitImageLoader()
        {
            DisplayImageOptions defaultOptions = new DisplayImageOptions.Builder().CacheInMemory(true).CacheOnDisk(true).Displayer(new SimpleBitmapDisplayer()).Build();
            // The memory cache holds 2 * 1024 * 1024 = 2,097,152 bytes. The disk cache sets 50 *
            // 1024 * 1024 = 52,428,800 bytes and 100 files, with file names hashed from the image
            // key.
            var imageLoaderConfiguration = new ImageLoaderConfiguration.Builder(ApplicationContext).DenyCacheImageMultipleSizesInMemory().MemoryCache(new LruMemoryCache(2 * 1024 * 1024)).MemoryCacheSize(2 * 1024 * 1024).MemoryCacheSizePercentage(13).DiskCache(new UnlimitedDiskCache(StorageUtils.GetCacheDirectory(ApplicationContext))).DiskCacheSize(50 * 1024 * 1024).DiskCacheFileCount(100).DiskCacheFileNameGenerator(new HashCodeFileNameGenerator()).ImageDownloader(new BaseImageDownloader(ApplicationContext)).ImageDecoder(new BaseImageDecoder(true)).DefaultDisplayImageOptions(defaultOptions).Build();
            ImageLoader.Instance.Init(imageLoaderConfiguration);
        }

        public void StartGPS(Activity activity)
        {
            // Reuses an existing locator, so repeated calls only request a new location.
            if (GPSLocator == null)
            {
                this.GPSLocator = new GpsLocator(activity, this, Constants.GPS_LOCATION_UPDATE_INTERVAL, Constants.GPS_LOCATION_UPDATE_MIN_DISTANCE);
            }

            this.GPSLocator.GetLocation();
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it. GPSLocator is cleared only
        /// after the stop completes.
        /// </summary>
        public async void StopGPS()
        {
            if (GPSLocator != null)
            {
                await GPSLocator.StopLocationUpdates();
                GPSLocator = null;
            }
        }

        public async Task OnLocationUpdate(double latitude, double longitude, bool shouldUpdateLastLocationFetchTime)
        {
            lat = latitude;
            lng = longitude;

            // Reads the previously stored latitude before it is overwritten. If it was empty or
            // ZERO, this is the first known fix, so location is flagged as available.
            if (Settings.UserLastLat.Equals(string.Empty) || (Settings.UserLastLat).Equals(Quatetro.Droid.Global.ConstantsDroid.ZERO))
            {
                ConstantsDroid.IS_LOCATION_AVAILABLE = true;
            }

            Settings.UserLastLat = UtilityQuatetro.SharedInstance.ConvertDoubleToString(lat);
            Settings.UserLastLong = UtilityQuatetro.SharedInstance.ConvertDoubleToString(lng);

            if (shouldUpdateLastLocationFetchTime)
            {
                // Converts milliseconds to whole seconds, for example 12,345,678 ms becomes
                // 12,345.
                Settings.LastLocationUpdateTime = (int)(Java.Lang.JavaSystem.CurrentTimeMillis() / 1000L);
            }

            // The upload is awaited before the event fires. UpdateUserLocation swallows errors, so
            // subscribers are notified whether the save succeeded or not.
            await UpdateUserLocation();

            LocationEvent?.Invoke(this, true);
        }

        /// <summary>
        /// Returns true only when a response arrives with status "1". A null response, any other
        /// status, or a thrown exception, which is logged, gives false.
        /// </summary>
        public async Task<bool> UpdateUserLocation()
        {
            try
            {
                SetDeviceType();
                // Sends the stored Settings coordinates, which OnLocationUpdate has just written,
                // rather than the lat and lng properties.
                var getResponse = await WebServiceMethods.SaveDeviceLocation(Constants.BASE_URL, Enigma.Helpers.Settings.UserId.ToString(), Settings.DeviceToken, Constants.DeviceType, Settings.UserLastLat, Settings.UserLastLong);

                if (getResponse != null && getResponse.status == "1")
                {
                    return true;
                }
            }
            catch (Exception exe)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "", exe.Message);
            }
            return false;
        }

        public string GetDeviceCountryIso()
        {
            string deviceCountryIso = string.Empty;

            //Use telephony first
            TelephonyManager tmgr = this.GetSystemService<TelephonyManager>(Context.TelephonyService);

            if (tmgr != null)
            {
                deviceCountryIso = tmgr.NetworkCountryIso;
            }

            // When telephony gives no country, this falls back to the three-letter ISO3Country of
            // the configured locale. The result can therefore be a two-letter network code such as
            // "us" or a three-letter code such as "USA".
            if (deviceCountryIso.Equals(string.Empty))
            {
                deviceCountryIso = this.Resources.Configuration.Locale.ISO3Country;
            }

            return deviceCountryIso;
        }
    }
}
