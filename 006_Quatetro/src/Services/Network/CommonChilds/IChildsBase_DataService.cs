using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Quatetro.Utils;

namespace Quatetro.Services.Network.CommonChilds
{
    /// <summary>
    /// A service that loads the children of one parent record.
    /// </summary>
    public interface IChildsBase_DataService<TChild> : IDataService<TChild>, INetworkable
        where TChild : EntityAbstract, new()
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }
    }
}
