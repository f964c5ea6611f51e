/*
 * Search contract over the data service for Search entities, with three asynchronous queries that
 * each return Search results wrapped with metadata.
 */
using Quatetro.Domains;
using Echo.Services.Network;
using System.Threading.Tasks;

namespace Quatetro.Services.Network.Search
{
    public interface ISearchDataService : IDataService<Domains.Search>
    {
        /// <summary>
        /// Takes only a limit, unlike the member and animal searches, which also take an offset.
        /// </summary>
        Task<Echo.Entities.EntityMeta<Echo.Entities.Meta, Domains.Search>> SearchMixed(string query, int limit);
        Task<Echo.Entities.EntityMeta<Echo.Entities.Meta, Domains.Search>> SearchMember(string query, int limit, int offset);
        Task<Echo.Entities.EntityMeta<Echo.Entities.Meta, Domains.Search>> SearchAnimal(string query, int limit, int offset);
    }
}
