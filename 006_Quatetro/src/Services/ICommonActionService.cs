namespace Quatetro.Services
{
    /// <summary>
    /// Hands actions over to the platform: browser, mail, maps, dialer and app store.
    /// </summary>
    public interface ICommonActionService
    {
        /// <summary>
        /// Opens the address in the browser.
        /// </summary>
        void ShowWebPage(string url);

        /// <summary>
        /// Opens a new mail to the given address.
        /// </summary>
        void WriteEmail(string ToEmail_Address);

        /// <summary>
        /// Shows the address, given as its lines, on a map.
        /// </summary>
        void ShowLocation(string[] Address);

        /// <summary>
        /// Opens the dialer with the given number.
        /// </summary>
        void PhoneCall(string phone_number);

        /// <summary>
        /// Whether the platform's app store is installed.
        /// </summary>
        bool IsStoreInstalled();

        /// <summary>
        /// Opens this app's page in the app store.
        /// </summary>
        void ShowStore();
    }
}
