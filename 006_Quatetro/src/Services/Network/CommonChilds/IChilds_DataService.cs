using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;

namespace Quatetro.Services.Network.CommonChilds
{
    /// <summary>
    /// A service that loads all children of one parent record at once, without paging.
    /// </summary>
    public interface IChilds_DataService<TChild> : IChildsBase_DataService<TChild>, ICollectable_AsTask<TChild>
        where TChild : EntityAbstract, new()
    {
        /// <summary>
        /// Loads the children of the given parent.
        /// </summary>
        Task<List<TChild>> GetCollection(int Parent_Data_ID, bool IgnoreCache);
    }
}
