/*
 * Gives Breed entities paginated repository access entirely through the inherited base class,
 * which receives the injected storage service.
 */
using Quatetro.Domains;
using static Echo.DBHelper;
using Echo.Services;
using Echo.Services.Repository;
using System.Linq.Expressions;


namespace Quatetro.Services.Repository
{
    public class BreedRepositoryService : PaginableRepositoryService<Breed>, IBreedRepositoryService
    {
        public BreedRepositoryService(IStorageService storage) : base(storage)
        {

        }
    }
}
