/*
 * Extends the repository contract with limit and offset paging over stored entities, optionally
 * filtered and, in the ordered variant, sorted by a selected key.
 */
using System;
using System.Collections.Generic;

using Echo.Entities;
using LiteDB;

namespace Echo.Services.Repository
{
    /// <summary>
    /// An IPaginableRepositoryService should provide repository operations.
    /// </summary>
    public interface IPaginableRepositoryService<T> : IRepositoryService<T> where T : EntityAbstract, new()
    {
        List<T> Paginate(int limit, int offset, Func<T, bool> filter = null);
        /// <summary>
        /// OrderDescending picks the sort direction for keySelector.
        /// </summary>
        List<T> PaginateOrdered<TSearchKey>(int limit, int offset, Func<T, TSearchKey> keySelector, bool OrderDescending, Func<T, bool> filter = null);
    }
}
