using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;

namespace Quatetro.Services.Network.CommonChilds
{
    /// <summary>
    /// A service that loads the children of one parent record in pages, together with their paging
    /// information.
    /// </summary>
    public interface IPagedMeta_DataService<TChild, TMeta> : IChildsBase_DataService<TChild>, IPaginatable_Meta
        where TChild : EntityAbstract, new()
        where TMeta : Meta
    {
        /// <summary>
        /// Loads the first page of the given parent's children.
        /// </summary>
        Task<EntityMeta<TMeta, TChild>> GetCollection(int parentId, bool IgnoreCache = false);

        /// <summary>
        /// Loads limit children of the given parent starting at offset.
        /// </summary>
        Task<EntityMeta<TMeta, TChild>> GetCollection(int parentId, int limit, int offset, bool IgnoreCache);
    }
}
