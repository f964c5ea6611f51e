/*
 * Paginable image repository that adds a bulk delete of images keyed by animal ID.
 */
using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    public interface IImageRepositoryService : IPaginableRepositoryService<Image>
    {
        void DeleteAllAnimalImages(int Animal_ID);
    }
}
