namespace Enigma.Services.Auth
{
    /// <summary>
    /// Sent to the server as its number when the device registers.
    /// </summary>
    public enum Platform_Types
    {
        UNKNOWN = 0,
        IOS = 1,
        ANDROID = 2,
        WINDOWS_PHONE = 3,
    }
}
