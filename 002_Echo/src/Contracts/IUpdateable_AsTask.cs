#region Using Directives

using System.Threading.Tasks;

using Echo.Services.Network.ChangeData;
using Echo.Services.Network.Builder;

using ApiPlugin = MvvmCross.Plugin.Network.Rest;

#endregion

namespace Echo.Contracts
{
    /// <summary>
    /// An IUpdateable should have the ability to update a record.
    /// </summary>
    public interface IUpdateable<EntityDataT> : IUpdateable
    {
        /// <summary>
        /// Creates the POST update request and executes it asynchronously.
        /// A POST update request updates the given IODataModel record.
        /// </summary>
        /// <param name="data">An IODataModel record to update.</param>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        void Update(object RequestData, EntityDataT EntityData, System.Action<ChangeResult> success, System.Action<System.Exception> error);
    }

    /// <summary>
    /// An IUpdateable should have the ability to update a record.
    /// </summary>
    public interface IUpdateable_AsTask<EntityDataT> : IUpdateable
    {
        /// <summary>
        /// Creates the POST update request and executes it asynchronously.
        /// A POST update request updates the given IODataModel record.
        /// </summary>
        /// <param name="data">An IODataModel record to update.</param>
        Task<ChangeResult> Update(object RequestData, EntityDataT EntityData);
    }
}
