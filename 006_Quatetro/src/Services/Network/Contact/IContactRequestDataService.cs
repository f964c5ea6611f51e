using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;

namespace Quatetro.Services.Network.Contact
{
    /// <summary>
    /// Open contact requests addressed to the user: list, accept and decline.
    /// </summary>
    public interface IContactRequestDataService : IDataService<Domains.Contact>, ICollectable, IUpdateable, IDeletable
    {
        /// <summary>
        /// Loads the open requests; IgnoreCache skips the cached copy.
        /// </summary>
        Task<List<Domains.Contact>> GetCollection(bool IgnoreCache);

        /// <summary>
        /// Accepts the request of the given contact.
        /// </summary>
        Task<ChangeResult> AcceptRequest(int Contact_ID);

        /// <summary>
        /// Declines the request of the given contact.
        /// </summary>
        Task<ChangeResult> DeleteRequest(int Contact_ID);
    }
}
