/*
 * Gives BreedPlanning entities paginated repository access entirely through the inherited base
 * class, which receives the injected storage service unchanged.
 */
using Quatetro.Domains;
using static Echo.DBHelper;
using Echo.Services;
using Echo.Services.Repository;
using System.Linq.Expressions;


namespace Quatetro.Services.Repository
{
    public class BreedPlanningRepositoryService : PaginableRepositoryService<BreedPlanning>, IBreedPlanningRepositoryService
    {
        public BreedPlanningRepositoryService(IStorageService storage) : base(storage)
        {

        }
    }
}
