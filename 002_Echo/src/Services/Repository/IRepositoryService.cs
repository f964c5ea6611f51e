/*
 * Declares the storage operations for one entity type: lookup by id or filter, inserts, updates,
 * deletes, clearing, counting and field indexes, plus a cache lifetime.
 */
using System;
using System.Collections.Generic;

using Echo.Contracts;
using Echo.Entities;

namespace Echo.Services.Repository
{
    /// <summary>
    /// An IRepositoryService should provide repository operations.
    /// </summary>
    public interface IRepositoryService<T> where T : EntityAbstract, new()
    {
        /// <summary>
        /// Typed as CacheDuration, so its underlying value is a number of seconds; for example,
        /// ONE_HOUR is 3600.
        /// </summary>
        CacheDuration CacheLifeTime { get; }
        T                    Find(int id);
        List<T>              FindAll(Func<T, bool> filter = null);
        void                 Insert(T entity);
        void                 InsertAll(List<T> entities);
        void                 ClearAndInsertAll(List<T> entities);
        void                 InsertOrReplace(T entity);
        void                 Update(T entity);
        void                 Delete(T entity);
        void                 Clear();
        int                  Count { get; }
        bool                 EnsureIndex(string field, bool unique = false);
        bool                 DropIndex(string field);
    }
}
