using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of breed plannings, with paging.
    /// </summary>
    public interface IBreedPlanningRepositoryService : IPaginableRepositoryService<BreedPlanning>
    {
    }
}
