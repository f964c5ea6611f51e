/*
 * Local storage for searches, using the paginable base repository's behaviour unchanged over the
 * given storage service.
 */
using Echo.Services;
using Echo.Services.Repository;
using Quatetro.Domains;

namespace Quatetro.Services.Repository
{
    public class SearchRepositoryService : PaginableRepositoryService<Search>, ISearchRepositoryService
    {
        public SearchRepositoryService(IStorageService storage) : base(storage)
        {

        }
    }
}
