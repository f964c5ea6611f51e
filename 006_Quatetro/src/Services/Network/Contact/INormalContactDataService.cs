using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;

namespace Quatetro.Services.Network.Contact
{
    /// <summary>
    /// The user's regular contacts: full chunked import, diff sync, sending requests and deleting.
    /// </summary>
    public interface INormalContactDataService : IDataService<Domains.Contact>, IPaginatable_Meta, IUpdateable, IDeletable
    {
        /// <summary>
        /// Fetches the changes since the last sync and applies them to the local store.
        /// </summary>
        Task<List<Domains.Contact>> GetDiff();

        /// <summary>
        /// Fetches every contact in chunks of chunk_size; callback receives the progress from 0 to 1.
        /// </summary>
        Task<List<Domains.Contact>> GetAllChunked(bool IgnoreCache, int chunk_size, Action<float> callback = null);

        /// <summary>
        /// Sends a contact request to the given member.
        /// </summary>
        Task<ChangeResult> SendContactRequest(int Contact_ID);

        /// <summary>
        /// Removes the given member from the user's contacts.
        /// </summary>
        Task<ChangeResult> DeleteContact(int Contact_ID);
    }
}
