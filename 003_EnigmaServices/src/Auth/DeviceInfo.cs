namespace Enigma.Services.Auth
{
    public class DeviceInfo
    {
        /// <summary>
        /// The app a device signs in from, sent as the application version.
        /// </summary>
        public enum Affiliate_Types
        {
            Quatetro_Champion_Master = 2,
        }
    }
}
