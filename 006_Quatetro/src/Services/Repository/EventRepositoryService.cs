/*
 * Local storage for events, using the paginable base repository's behaviour unchanged over the
 * given storage service.
 */
using Echo.Services;
using Echo.Services.Repository;
using Quatetro.Domains;

namespace Quatetro.Services.Repository
{
    public class EventRepositoryService : PaginableRepositoryService<Event>, IEventRepositoryService
    {
        public EventRepositoryService(IStorageService storage) : base(storage)
        {

        }
    }
}
