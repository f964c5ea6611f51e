using MvvmCross;

namespace Quatetro.Services.Network.Insights
{
    /// <summary>
    /// Entry point for views and containers that have no injected services: forwards profile visits
    /// to the registered IInsightsDataService, which queues them and sends them in batches.
    /// </summary>
    public class InsightsHelper
    {
        static readonly InsightsHelper s_Instance = new InsightsHelper();

        public static InsightsHelper Instance => s_Instance;

        private InsightsHelper()
        {
        }

        /// <summary>
        /// Queues one visit of the given profile. The service is resolved on every call, so the
        /// helper works as soon as the app has registered its services.
        /// </summary>
        public void QueueTrackVisit(int profileId, InsightsObject.ProfileType profileType)
        {
            IInsightsDataService service;
            if (Mvx.IoCProvider.TryResolve(out service))
            {
                service.QueueTrackVisit(profileId, profileType);
            }
        }
    }
}
