using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;

namespace Quatetro.Services.Network.Contact
{
    /// <summary>
    /// Contacts the server suggests to the user, fetched in pages with their paging information.
    /// </summary>
    public interface IContactSuggestionDataService : IDataService<Domains.Contact>, IPaginatable_Meta_AsTask<Domains.Contact, Meta>
    {
    }
}
