using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of competition results, with paging.
    /// </summary>
    public interface IResultRepositoryService : IPaginableRepositoryService<Result>
    {
    }
}
