/*
 * Paginable animal repository that adds an insert-or-replace operation including children.
 */
using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    public interface IAnimalRepositoryService : IPaginableRepositoryService<Animal>
    {
        void InsertOrReplaceWithChildren(Animal entity);
    }
}
