using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of contacts of every contact type, with paging.
    /// </summary>
    public interface IContactRepositoryService : IPaginableRepositoryService<Contact>
    {
    }
}
