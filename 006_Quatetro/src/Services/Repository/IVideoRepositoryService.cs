/*
 * Paginable video repository that adds a bulk delete of videos keyed by animal ID.
 */
using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    public interface IVideoRepositoryService : IPaginableRepositoryService<Video>
    {
        void DeleteAllAnimalVideos(int Animal_ID);
    }
}
