using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Services.Network;

namespace Quatetro.Services.Network.Event
{
    /// <summary>
    /// Single events and pages of events.
    /// </summary>
    public interface IEventDataService : IDataService<Domains.Event>
    {
        /// <summary>
        /// Loads the event with the given id.
        /// </summary>
        Task<Domains.Event> Get(int id, bool IgnoreCache = false);

        /// <summary>
        /// Loads limit events starting at offset.
        /// </summary>
        Task<List<Domains.Event>> GetCollection(int limit, int offset, bool IgnoreCache);
    }
}
