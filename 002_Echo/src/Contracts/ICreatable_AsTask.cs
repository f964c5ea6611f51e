#region Using Directives

using System.Threading.Tasks;

using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.Builder;

using ApiPlugin = MvvmCross.Plugin.Network.Rest;

#endregion

namespace Echo.Contracts
{
    /// <summary>
    /// An ICreatable should have the ability to create a record.
    /// </summary>
    public interface ICreatable<EntityDataT> : ICreatable
    {
        /// <summary>
        /// Creates the POST create request and executes it asynchronously.
        /// A POST create request creates a new record.
        /// </summary>
        /// <param name="data">An IODataModel record to create.</param>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        void Create(object RequestData, EntityDataT EntityData, System.Action<ChangeResult> success, System.Action<System.Exception> error);
    }

    /// <summary>
    /// An ICreatable should have the ability to create a record.
    /// </summary>
    public interface ICreatable_AsTask<EntityDataT> : ICreatable
    {
        /// <summary>
        /// Creates the POST create request and executes it asynchronously.
        /// A POST create request creates a new record.
        /// </summary>
        /// <param name="data">An IODataModel record to create.</param>
        Task<ChangeResult> Create(object RequestData, EntityDataT EntityData);
    }
}
