/*
 * Local video storage that can delete every video tied to one referrer and one ref type.
 */
using System.Collections.Generic;
using Echo.Services;
using Echo.Services.Repository;
using Quatetro.Domains;
using static Quatetro.Domains.Video;

namespace Quatetro.Services.Repository
{
    public class VideoRepositoryService : PaginableRepositoryService<Video>, IVideoRepositoryService
    {
        public VideoRepositoryService(IStorageService storage) : base(storage)
        {

        }

        public void DeleteAllVideos(int Referrer_ID, RefTypes refType)
        {
            // Both the ref type and the referrer ID must match; DeleteAllAnimalVideos fixes the
            // type to Animal, so only that animal's videos are deleted.
            List<Video> entities = FindAll(video =>
               video.RefType == refType
                && video.Referrer_ID == Referrer_ID
                );
            // A null result deletes nothing.
            if (entities != null)
                foreach (Video entity in entities)
                    Delete(entity);
        }

        public void DeleteAllAnimalVideos(int Animal_ID)
        {
            DeleteAllVideos(Animal_ID, Video.RefTypes.Animal);
        }
    }
}
