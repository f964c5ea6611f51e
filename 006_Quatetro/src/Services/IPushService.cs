namespace Quatetro.Services
{
    /// <summary>
    /// Keeps the device's push token and reports it to the server.
    /// </summary>
    public interface IPushService
    {
        /// <summary>
        /// Stores a new push token and sends it to the server when it changed.
        /// </summary>
        void RegisterDeviceToken(string DeviceToken);

        /// <summary>
        /// Forgets the stored push token.
        /// </summary>
        void UnsetDeviceToken();
    }
}
