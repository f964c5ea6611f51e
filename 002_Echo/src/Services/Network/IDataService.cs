using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Repository;

namespace Echo.Services.Network
{
    /// <summary>
    /// An IDataService should provide functionality for a data service.
    /// </summary>
    public interface IDataService<EntityDataT> : IOnlineDataService<EntityDataT>
        where EntityDataT : EntityAbstract, new()
    {
        /// <summary>
        /// Local store used to cache this service's records.
        /// </summary>
        IRepositoryService<EntityDataT> Repository
        { get; }
        /// <summary>
        /// Lifetime applied to results fetched by this service.
        /// </summary>
        CacheDuration CacheDuration { get; set; }
    }
}
