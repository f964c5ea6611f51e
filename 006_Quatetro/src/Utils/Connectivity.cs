using Plugin.Connectivity;

namespace Quatetro.Utils
{
    /// <summary>
    /// Current network state, read on every access. Plugin.Connectivity only tells whether there is
    /// a connection, so any connection counts as Wi-Fi and none as cellular.
    /// </summary>
    public static class Connectivity
    {
        public static bool IsConnected => CrossConnectivity.Current.IsConnected;

        public static bool IsConnectedToWiFi => IsConnected;

        public static bool IsConnectedToCellular => false;
    }
}
