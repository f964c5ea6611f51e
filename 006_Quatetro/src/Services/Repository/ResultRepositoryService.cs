/*
 * Local storage for results, using the paginable base repository's behaviour unchanged over the
 * given storage service.
 */
using Echo.Services;
using Echo.Services.Repository;
using Quatetro.Domains;

namespace Quatetro.Services.Repository
{
    public class ResultRepositoryService : PaginableRepositoryService<Result>, IResultRepositoryService
    {
        public ResultRepositoryService(IStorageService storage) : base(storage)
        {
        }
    }
}
