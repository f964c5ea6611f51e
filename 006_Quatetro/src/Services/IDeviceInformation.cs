using Enigma.Services.Auth;

namespace Quatetro.Services
{
    /// <summary>
    /// Describes the device to the server when it registers.
    /// </summary>
    public interface IDeviceInformation
    {
        Platform_Types Platform { get; }

        /// <summary>
        /// Model name of the device.
        /// </summary>
        string Device { get; }

        /// <summary>
        /// Push token of the device; null while none is known.
        /// </summary>
        string DeviceToken { get; set; }

        string Notes { get; }
    }
}
