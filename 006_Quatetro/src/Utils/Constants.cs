using System;

namespace Quatetro.Utils
{
    /// <summary>
    /// Hosts and fixed values of the app. The server host is a placeholder unless the environment
    /// variable QUATETRO_API_URL names one (e.g. http://127.0.0.1:5080); it has no trailing slash.
    /// </summary>
    public static class Constants
    {
        public static readonly string BASE_URL = (Environment.GetEnvironmentVariable("QUATETRO_API_URL") ?? "https://api.quatetro.example").TrimEnd('/');

        public const string API_PATH = "/api/v2";

        public static readonly string FORGOT_PASSWORD_URL = BASE_URL + "/password/forgot";

        public static string DeviceType { get; set; }

        public const long GPS_LOCATION_UPDATE_INTERVAL = 60000;

        public const float GPS_LOCATION_UPDATE_MIN_DISTANCE = 50;
    }
}
