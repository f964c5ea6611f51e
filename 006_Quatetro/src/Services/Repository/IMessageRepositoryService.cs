using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of inbox and outbox messages, with paging.
    /// </summary>
    public interface IMessageRepositoryService : IPaginableRepositoryService<Message>
    {
    }
}
