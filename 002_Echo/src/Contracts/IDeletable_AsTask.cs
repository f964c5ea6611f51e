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
    /// An IUpdateable should have the ability to delete a record.
    /// </summary>
    public interface IDeletable<EntityDataT> : IDeletable
    {
        /// <summary>
        /// Creates the POST delete request and executes it asynchronously.
        /// A POST delete request deletes the given IODataModel record.
        /// </summary>
        /// <param name="data">An IODataModel record to delete.</param>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        void Delete(object RequestData, EntityDataT EntityData, System.Action<ChangeResult> success, System.Action<System.Exception> error);
    }

    /// <summary>
    /// An IUpdateable should have the ability to delete a record.
    /// </summary>
    public interface IDeletable_AsTask<EntityDataT> : IDeletable
    {
        /// <summary>
        /// Creates the POST delete request and executes it asynchronously.
        /// A POST delete request deletes the given IODataModel record.
        /// </summary>
        /// <param name="data">An IODataModel record to delete.</param>
        Task<ChangeResult> Delete(object RequestData, EntityDataT EntityData);
    }
}
