using System.Threading.Tasks;

namespace Quatetro.Services
{
    /// <summary>
    /// Asks the server for the newest app version of this platform.
    /// </summary>
    public interface IAppVersionService
    {
        /// <summary>
        /// Returns the newest version number as a dotted string, or null when none was sent.
        /// </summary>
        Task<string> GetLatestVersionNumber();
    }
}
