using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatetro.Services
{
    /// <summary>
    /// Keeps the badge counters of the main menu and announces their changes.
    /// </summary>
    public interface IBadgeNotificationService
    {
        /// <summary>
        /// The current counters, one per menu slot.
        /// </summary>
        List<int> CurrentBadges { get; }

        /// <summary>
        /// Refreshes the counters and publishes them to the subscribers.
        /// </summary>
        Task Notify();

        /// <summary>
        /// Stores the given counters without publishing them.
        /// </summary>
        void UpdateBadges(List<int> values);

        /// <summary>
        /// Sets every counter to zero.
        /// </summary>
        void ResetBadges();
    }
}
