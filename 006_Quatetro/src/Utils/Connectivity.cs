using System.Linq;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace Quatetro.Utils
{
    /// <summary>
    /// Current network state, read on every access from the kinds of connection that
    /// Plugin.Connectivity reports.
    /// </summary>
    public static class Connectivity
    {
        public static bool IsConnected => CrossConnectivity.Current.IsConnected;

        public static bool IsConnectedToWiFi => CrossConnectivity.Current.ConnectionTypes.Contains(ConnectionType.WiFi);

        public static bool IsConnectedToCellular => CrossConnectivity.Current.ConnectionTypes.Contains(ConnectionType.Cellular);
    }
}
