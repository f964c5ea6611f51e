using System.Threading.Tasks;

using ApiPlugin = MvvmCross.Plugin.Network.Rest;

namespace Echo.Contracts
{
    /// <summary>
    /// An IRequestable should have the ability to request data.
    /// </summary>
    public interface IRequestable_WithID<T> : IRequestable
    {
        /// <summary>
        /// Creates the GET request and executes it.
        /// A GET request with an ID parameter retrieves the IODataModel record with the attribute ID.
        /// </summary>
        /// <param name="ID">ID.</param>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        void Get(int id, System.Action<T> success, System.Action<System.Exception> error, bool IgnoreCache);
    }

    /// <summary>
    /// An IRequestable should have the ability to request data.
    /// </summary>
    public interface IRequestable_WithID_AsTask<T> : IRequestable
    {
        /// <summary>
        /// Creates the GET request and executes it.
        /// A GET request with an ID parameter retrieves the IODataModel record with the attribute ID.
        /// </summary>
        /// <param name="ID">ID.</param>
        Task<T> Get(int id, bool IgnoreCache);
    }
}
