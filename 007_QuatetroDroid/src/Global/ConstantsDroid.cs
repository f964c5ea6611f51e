/*
 * Holds mutable static settings for the Android project: app title, bundle and broadcast key
 * names, map service endpoints and key, timings, alpha and bearing bounds, numeric helpers and
 * short ranges. None of these fields is const or readonly, so any code can reassign them at run
 * time.
 */
namespace Quatetro.Droid.Global
{
	using System;

	public static class ConstantsDroid
	{
		public static int DEFAULT_TAB_VALUE = 2;
		public static string APP_TITLE = "Working Dog";
		public static string BUNDLE_EXTRAS_LOCATION_UPDATED_KEY_NAME = "LocationUpdated";
		public static string BROADCAST_INTENT_FILTER_ACTION_LOCATION_UPDATED = "quatetro.droid.location_updated_action";
		public static string AUTO_COMPLETE_GOOGLE_API = "https://maps.googleapis.com/maps/api/place/autocomplete/json?input=";
		public static string GOOGLE_API_KEY = "YOUR_GOOGLE_API_KEY";
		public static string GEO_CODING_URL = "https://maps.googleapis.com/maps/api/geocode/json";

        /// <summary>
        /// 600 milliseconds, since the constructor arguments are days, hours, minutes, seconds and
        /// milliseconds.
        /// </summary>
        public static TimeSpan GAME_VIEW_RESUME_DELAY_TIME_SPAN = new TimeSpan(0, 0, 0, 0, 600);
        public static float ALPHA_MIN = 0.0f;
        public static float ALPHA_MAX = 1.0f;
        /// <summary>
        /// Plain millisecond counts, unlike the TimeSpan above.
        /// </summary>
        public static int SHOW_BOTTOM_LIST_TIME = 500;
        public static int LIST_INVALIDATE_DELAY = 200;
        public static int DEVICE_INCH_SEVEN = 7;
        public static int DEVICE_INCH_TEN = 10;
        public static int MAX_BEARING_DEGREE = 360;
        public static float MIN_BEARING_DEGREE = 0.0f;
        public static int ZERO = 0;
        public static int ROUND_BY_ONE = 1;
        public static int ROUND_BY_TWO = 2;
        public static int THOUSAND = 1000;
        public static bool IS_LOCATION_AVAILABLE = false;
		public static float LAST_KNOWN_LOCATION_MIN_REQ_ACCURACY_IN_METERS = 20.0f;
		/// <summary>
		/// Ten minutes in milliseconds: 10 * 60 * 1000 = 600000.
		/// </summary>
		public static Int64 LAST_KNOWN_LOCATION_MIN_SUBTRACT_MS_FROM_CURRENT_TIME = 10 * 60 * 1000;

        /// <summary>
        /// The ranges are contiguous, with each MIN one above the previous MAX (199 to 200, 279 to
        /// 280, 399 to 400), and the medium range has no lower bound here.
        /// </summary>
        public static short MAX_MEDIUM = 199;
        public static short MIN_HIGH = 200;
        public static short MAX_HIGH = 279;
        public static short MIN_XHIGH = 280;
        public static short MAX_XHIGH = 399;
        public static short MIN_XXHIGH = 400;
        public static short MAX_XXHIGH = 559;
	}
}
