/*
 * Fetches the latest app version string from a REST endpoint by wrapping the rest client's
 * callback-based MakeRequestFor in a Task. The request comes from the inherited request builder
 * for id 0, with this service passed as the requestable. ResourcePath answers with the
 * VersionApiUrl of an IVersionInfoService resolved from the MvvmCross IoC container.
 */
using System.Threading;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Quatetro.Domains;
using MvvmCross;
using MvvmCross.Logging;

namespace Quatetro.Services
{
    public class AppVersionService : OnlineDataService<AppVersion>, IRequestable, INetworkable, ICapabilityType, IAppVersionService
    {
        public AppVersionService (IMvxJsonRestClient restClient, IRequestBuilderService builder)
            : base(restClient, builder) { }

        public Task<string> GetLatestVersionNumber()
        {
            return Task.Run(() =>
            {
                // Blocks this thread-pool worker until either the success callback or the error
                // callback calls Set.
                AutoResetEvent have_result = new AutoResetEvent(false);
                System.Exception task_ex = null;
                AppVersion task_result = null;
                m_RestClient.MakeRequestFor<AppVersion>(
                   m_RequestBuilder.Get(0, this),
                   response =>
                   {
                       task_result = response.Result;
                       have_result.Set();
                   },
                   ex =>
                   {
                       task_ex = ex;
                       have_result.Set();
                   });
                have_result.WaitOne();
                // An error from the callback is rethrown here, so the returned Task faults with
                // that exception.
                if(task_ex != null)
                {
                    throw task_ex;
                }

                // Returns null when the response carried no AppVersion.
                return task_result?.Version;
            });
        }

        public string ResourcePath(int id)
        {
            IVersionInfoService iVersionInfoService = Mvx.IoCProvider.Resolve<IVersionInfoService>();
            return iVersionInfoService.VersionApiUrl;
        }

        /// <summary>
        /// Explicit INetworkable implementation that reads and writes the base class's CanRequest.
        /// </summary>
        bool INetworkable.CanRequest { get => base.CanRequest; set => base.CanRequest = value; }
    }
}
