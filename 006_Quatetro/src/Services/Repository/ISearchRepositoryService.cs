using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of search results, with paging.
    /// </summary>
    public interface ISearchRepositoryService : IPaginableRepositoryService<Search>
    {
    }
}
