/*
 * Typed CRUD access to the LiteDB collection for T, through the shared DBHelper connection, with
 * every member overridable. The collection handle is taken once in the constructor, so
 * DBHelper.Init must have run first. The handle belongs to the connection that was open at that
 * moment. Filters passed as delegates run in memory over all documents, not as database queries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using LiteDB;

using Echo.Entities;
using System;
using Echo.Contracts;

namespace Echo.Services.Repository
{
    public abstract class RepositoryService<T> : RepositoryServiceBase, IRepositoryService<T> where T : Entities.EntityAbstract, new()
    {
        protected ILiteCollection<T> _collection;

        /// <summary>
        /// Subclasses can override this to give their data a different lifetime.
        /// </summary>
        public virtual CacheDuration CacheLifeTime => CacheDuration.THREE_MONTH;

        public RepositoryService(IStorageService storage) : base(storage)
        {
            // Throws a NullReferenceException if DBHelper has no open connection yet.
            _collection = DBHelper.Connection.GetCollection<T>();
        }

        public virtual bool EnsureIndex(string field, bool unique = false)
        {
            return _collection.EnsureIndex(field,unique);
        }

        public virtual bool EnsureIndex(Expression<Func<T, bool>> property, bool unique = false)
        {
            return _collection.EnsureIndex<bool>(property,unique);
        }

        public virtual bool DropIndex(string field)
        {
            return _collection.DropIndex(field);
        }

        public virtual T Find(int id)
        {
            return _collection.FindById(id);
        }

        public virtual List<T> FindAll(Func<T,bool> filter = null)
        {
            
            // The filter runs in memory over every document.
            return (filter == null 
                ? _collection.FindAll().ToList<T>()
                : _collection.FindAll().Where(filter).ToList<T>() );
        }

        

        public virtual void Insert(T entity)
        {
            _collection.Insert(entity);
        }

        public virtual void InsertAll(List<T> entities)
        {
            _collection.Insert(entities);
        }

        /// <summary>
        /// Clear runs first, so if InsertAll fails the collection is left empty or partly filled.
        /// </summary>
        public virtual void ClearAndInsertAll(List<T> entities)
        {
            this.Clear();
            this.InsertAll(entities);
        }

        /// <summary>
        /// Inserts the entity, or replaces the stored document that has the same ID.
        /// </summary>
        public virtual void InsertOrReplace(T entity)
        {
            _collection.Upsert(entity);
        }

        public virtual void Update(T entity)
        {
            _collection.Update(entity);
        }

        /// <summary>
        /// Only entity.ID is used to find the document to delete.
        /// </summary>
        public virtual void Delete(T entity){
            _collection.Delete(entity.ID);
        }

        /// <summary>
        /// Deletes documents one by one after reading FindAll into a list.
        /// </summary>
        public virtual void Clear()
        {
            
            // The documents are read into a list first, so the deletes don't run while the query
            // is still being enumerated.
            foreach(var document in _collection.FindAll().ToList())
            {
                _collection.Delete(document.ID);
            }
        }

        /// <summary>
        /// Asks LiteDB for the count each time it is read.
        /// </summary>
        public virtual int Count { get => _collection.Count();}
    }

    public class RepositoryServiceBase
    {

        public RepositoryServiceBase( IStorageService storage )
        {

        }

    }
}
