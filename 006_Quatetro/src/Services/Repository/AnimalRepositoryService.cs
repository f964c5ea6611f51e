using Quatetro.Domains;
using static Echo.DBHelper;
using Echo.Services;
using Echo.Services.Repository;
using System.Linq.Expressions;

namespace Quatetro.Services.Repository
{
    public class AnimalRepositoryService :  PaginableRepositoryService<Animal>, IAnimalRepositoryService
    {
        public AnimalRepositoryService(IStorageService storage) : base(storage)
        {

        }

        /// <summary>
        /// Inserts the entity if a match is not found.
        /// Replaces it if a match is found.
        /// </summary>
        /// <param name="entity">The matching Animal entity.</param>
        public void InsertOrReplaceWithChildren(Animal entity)
        {
            // Upsert writes only the Animal document; DbRef children such as images and owners are
            // not saved by this call and must be stored separately.
            Connection.GetCollection<Animal>().Upsert(entity);
        }


    }
}
