/*
 * Holds the radar backend endpoint paths, the names of the request parameter keys and the base
 * address for Google reverse geocoding, all as static strings.
 */
namespace Quatetro.RadarWebService.WebConstants
{
    public static class WebServiceConstants
    {
        //V2 Backend APIs
        public static string SAVE_LOCATION_API_URL = "/radar/savedevicelocation";
        public static string RADAR_MEMBERS_API_URL = "/radar/getradarmembers";
        public static string RADAR_MEMBER_LIST_API_URL = "/radar/getradarmemberslist";
        public static string DEACTIVATE_RADAR_API_URL = "/radar/deactiveradar";
        
        //request parameter keys
        public static string USER_ID_PARAM_KEY_NAME = "userid";
        public static string DEVICE_ID_PARAM_KEY_NAME = "deviceid";
        public static string LATITUDE_PARAM_KEY_NAME = "latitude";
        public static string LONGITUDE_PARAM_KEY_NAME = "longitude";
        public static string GEOFENCE_RADIUS_PARAM_KEY_NAME = "geofence_radius";
        public static string DEVICE_TYPE_PARAM_KEY_NAME = "devicetype";
        public static string OFFSET_PARAM_KEY_NAME = "offset";
        public static string GENDER_PARAM_KEY_NAME = "gender";
        public static string AGE_RANGE_PARAM_KEY_NAME = "agerange";
        public static string FIRST_REQUEST_KEY_NAME = "is_first_request";
        public static string LOCALE_REQUEST_KEY_NAME ="locale";

        //External API URLs
        public static string GOOGLE_REVERSE_GEOCODE_URL = "https://maps.googleapis.com/maps/api/geocode/";
    }
}
