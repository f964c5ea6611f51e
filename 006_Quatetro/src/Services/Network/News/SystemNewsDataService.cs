using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Quatetro.Services.Repository;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// See ISystemNewsDataService: no capability paths, so it never goes to the network.
    /// </summary>
    public class SystemNewsDataService : DataService<Domains.News>, ISystemNewsDataService
    {
        public SystemNewsDataService(IMvxJsonRestClient restClient, INewsRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
        }
    }
}
