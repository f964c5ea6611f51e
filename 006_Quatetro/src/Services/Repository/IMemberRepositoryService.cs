using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of members, with paging.
    /// </summary>
    public interface IMemberRepositoryService : IPaginableRepositoryService<Member>
    {
    }
}
