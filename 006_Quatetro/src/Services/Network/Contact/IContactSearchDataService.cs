using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;

namespace Quatetro.Services.Network.Contact
{
    /// <summary>
    /// Online search for members by address book emails and phone numbers; results are not cached.
    /// </summary>
    public interface IContactSearchDataService : IOnlineDataService<Domains.Member>, INetworkable
    {
        /// <summary>
        /// Returns the members matching the given emails and phone numbers.
        /// </summary>
        Task<List<Domains.Member>> Search(ContactSearchDataService.ContactSearchQuery query);
    }
}
