using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of breeds, with paging.
    /// </summary>
    public interface IBreedRepositoryService : IPaginableRepositoryService<Breed>
    {
    }
}
