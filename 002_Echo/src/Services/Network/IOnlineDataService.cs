using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.ChangeData;

namespace Echo.Services.Network
{
    /// <summary>
    /// An IDataService should provide functionality for a data service.
    /// </summary>
    public interface IOnlineDataService<EntityDataT>
        where EntityDataT : EntityAbstract, new()
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Data.Service.IODataService"/> exceptions should be handled by the service
        /// or thrown to be handled by the ViewModel.
        /// <c>true</c> if the service handles all exceptions; otherwise, <c>false</c>.
        /// </summary>
        /// <value><c>true</c> if its false no REST debug messages will be shown; otherwise, <c>true</c>.</value>
        bool HandleExceptions { get; set; }
    }
}
