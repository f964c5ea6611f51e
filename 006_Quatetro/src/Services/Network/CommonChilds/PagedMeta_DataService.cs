using System.Threading.Tasks;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Repository;

namespace Quatetro.Services.Network.CommonChilds
{
    /// <summary>
    /// Paged child services whose pages come with their paging information; the parent id is
    /// stored before the page is requested, since the path is built from it.
    /// </summary>
    public abstract class PagedMeta_DataService<TChild, TMeta> : PagedBase_DataService<TChild>, IPagedMeta_DataService<TChild, TMeta>
        where TChild : EntityAbstract, new()
        where TMeta : Meta
    {
        public PagedMeta_DataService(
                IMvxJsonRestClient                  restClient,
                IPaginableRepositoryService<TChild> repository,
                IRequestBuilderService              builder
            ) : base(restClient, repository, builder)
        {
        }

        public abstract Task<EntityMeta<TMeta, TChild>> GetCollection(int limit, int offset, bool IgnoreCache);

        /// <summary>
        /// The first page of MaxLoadCount items.
        /// </summary>
        public Task<EntityMeta<TMeta, TChild>> GetCollection(int Parent_Data_ID, bool IgnoreCache = false) =>
            GetCollection(Parent_Data_ID, MaxLoadCount, 0, IgnoreCache);

        public Task<EntityMeta<TMeta, TChild>> GetCollection(int Parent_Data_ID, int limit, int offset, bool IgnoreCache)
        {
            m_Parent_Data_ID = Parent_Data_ID;
            return GetCollection(limit, offset, IgnoreCache);
        }
    }
}
