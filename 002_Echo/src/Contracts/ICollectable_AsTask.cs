#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;

using Echo.Services.Network;

using MvvmCross;

using ApiPlugin = MvvmCross.Plugin.Network.Rest;

#endregion

namespace Echo.Contracts
{
    /// <summary>
    /// An ICollectable should have the ability to get a collection of IODataModels.
    /// </summary>
    public interface ICollectable<T> : ICollectable
    {
        /// <summary>
        /// Creates the GET collection request and executes it.
        /// A GET collection request retrieves a list of IODataModels.
        /// </summary>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        void GetCollection(
            System.Action<List<T>> success,
            System.Action<System.Exception> error,
            bool IgnoreCache);
    }

    /// <summary>
    /// An ICollectable should have the ability to get a collection of IODataModels.
    /// </summary>
    public interface ICollectable_AsTask<T> : ICollectable
    {
        /// <summary>
        /// Creates the GET collection request and executes it.
        /// A GET collection request retrieves a list of IODataModels.
        /// </summary>
        Task<List<T>> GetCollection(bool IgnoreCache);
    }
}
