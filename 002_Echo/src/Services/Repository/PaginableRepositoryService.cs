/*
 * Adds offset/limit paging, with an optional filter and ordering, on top of the typed repository.
 * Both methods load the whole collection through FindAll, then filter, order and page it in memory
 * with LINQ, so the cost grows with the collection's size.
 */
using System.Collections.Generic;
using System.Linq;

using LiteDB;

using Echo.Entities;
using System;

namespace Echo.Services.Repository
{
    public class PaginableRepositoryService<T> : RepositoryService<T> where T : Entities.EntityAbstract, new()
    {
        public PaginableRepositoryService(IStorageService storage) : base(storage)
        {

        }

        

        /// <summary>
        /// Skip runs before Take: limit 10 and offset 20 give items 21 to 30 of the filtered
        /// sequence, or fewer if there are fewer.
        /// </summary>
        public virtual List<T> Paginate(int limit, int offset, Func<T, bool> filter = null)
        {
            return (filter == null 
                    ? _collection.FindAll().Skip(offset).Take(limit)
                    : _collection.FindAll().Where(filter).Skip(offset).Take(limit))
                .ToList();
        }

        /// <summary>
        /// With no keySelector, items are ordered by Timestamp ascending, and OrderDescending has
        /// no effect.
        /// </summary>
        public virtual List<T> PaginateOrdered<TSearchKey>(int limit, int offset, Func<T, TSearchKey> keySelector, bool OrderDescending, Func<T, bool> filter = null)
        {
            var collection = (filter == null
                    ? _collection.FindAll()
                    : _collection.FindAll().Where(filter));

            if (keySelector != null)
            {
                if (OrderDescending)
                {
                    collection = collection.OrderByDescending(keySelector);
                }
                else
                {
                    collection = collection.OrderBy(keySelector);
                }
            }
            else
            {
                collection = collection.OrderBy(entity => entity.Timestamp);
            }

            return collection.Skip(offset).Take(limit).ToList();
              
        }
    }


}
