using Echo.Contracts;

namespace Quatetro.Services.Network.Insights
{
    /// <summary>
    /// Queues profile visits and posts them to the server in batches.
    /// </summary>
    public interface IInsightsDataService : ICreatable
    {
        /// <summary>
        /// Queues one visit of the given profile; the same profile is queued once until sent.
        /// </summary>
        void QueueTrackVisit(int profileId, InsightsObject.ProfileType profileType);
    }
}
