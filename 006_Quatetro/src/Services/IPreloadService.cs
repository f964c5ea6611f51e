using System.Threading.Tasks;

namespace Quatetro.Services
{
    /// <summary>
    /// Fills the local store ahead of use and empties it again.
    /// </summary>
    public interface IPreloadService
    {
        /// <summary>
        /// Loads the profile, news, messages, birthdays and contact requests into the local store.
        /// </summary>
        Task DoStartPreload();

        /// <summary>
        /// Empties the local database and the stored filters.
        /// </summary>
        Task ClearDatabase();
    }
}
