using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of events, with paging.
    /// </summary>
    public interface IEventRepositoryService : IPaginableRepositoryService<Event>
    {
    }
}
