using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Entities;
using ApiPlugin = MvvmCross.Plugin.Network.Rest;

namespace Echo.Contracts
{
    /// <summary>
    /// An IPaginatable should provide the path of a limited collection with offset.
    /// </summary>
    public interface IPaginatable : ICollectable
    {
        /// <summary>
        /// Overload for paging; limit caps the number of records and offset is the start index,
        /// e.g. limit 20, offset 40 gives records 40 to 59.
        /// </summary>
        string CollectionPath(int limit, int offset);
    }

    /// <summary>
    /// An IODataPaginatableModel should have the ability to get a paginated (filtered/ limited + offset) collection of IODataModels.
    /// </summary>
    public interface IPaginatable<T> : IPaginatable
    {
        /// <summary>
        /// Creates the GET collection request with a limit and offset and executes it.
        /// The limit restricts the amount of records in the result and the offset specifies the start point of the collection retrieval.
        /// A GET collection request retrieves a filtered paginated list of IODataModels.
        /// </summary>
        /// <param name="limit">Limit.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="success">Success.</param>
        /// <param name="error">Error.</param>
        void GetCollection(
            int limit,
            int offset,
            System.Action<List<T>> success,
            System.Action<System.Exception> error,
            bool IgnoreCache);
    }

    /// <summary>
    /// Task based retrieval of a paginated collection.
    /// </summary>
    public interface IPaginatable_AsTask<T> : IPaginatable
    {
        /// <summary>
        /// Same paged retrieval as IPaginatable&lt;T&gt;, returned as a task instead of callbacks.
        /// </summary>
        Task<List<T>> GetCollection(int limit, int offset, bool IgnoreCache);
    }

    /// <summary>
    /// Retrieval of a paginated collection together with its paging information.
    /// </summary>
    public interface IPaginatable_Meta<T, T_Meta> : IPaginatable_Meta, IPaginatable
        where T_Meta : Meta
    {
        /// <summary>
        /// Like the paged GetCollection, but success receives the items together with their Meta,
        /// so callers can see the total count.
        /// </summary>
        void GetCollection(
            int limit,
            int offset,
            System.Action<EntityMeta<T_Meta, T>> success,
            System.Action<System.Exception> error,
            bool IgnoreCache);
    }

    /// <summary>
    /// Task based retrieval of a paginated collection together with its paging information.
    /// </summary>
    public interface IPaginatable_Meta_AsTask<T, T_Meta> : IPaginatable_Meta, IPaginatable
        where T_Meta : Meta
    {
        /// <summary>
        /// Task form of the paged retrieval with paging information; IgnoreCache asks for a fresh
        /// request instead of cached results.
        /// </summary>
        Task<EntityMeta<T_Meta, T>> GetCollection(int limit, int offset, bool IgnoreCache);
    }
}
