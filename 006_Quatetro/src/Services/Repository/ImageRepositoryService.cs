/*
 * Local image storage that can delete every image tied to one referrer and one ref type.
 */
using System.Collections.Generic;
using Echo.Services;
using Echo.Services.Repository;
using Quatetro.Domains;

namespace Quatetro.Services.Repository
{
    public class ImageRepositoryService : PaginableRepositoryService<Image>, IImageRepositoryService
    {
        public ImageRepositoryService(IStorageService storage) : base(storage)
        {

        }

        public void DeleteAllImages(int Referrer_ID, Image.ImageRefTypes Image_Ref_Type)
        {
            // Both the ref type and the referrer ID must match, so images of other referrer kinds
            // with the same ID are kept.
            List<Image> entities = FindAll(image =>
               image.ImageRefType == Image_Ref_Type
                && image.Referrer_ID == Referrer_ID
                );
            // A null result deletes nothing.
            if (entities != null)
                foreach (Image entity in entities)
                    Delete(entity);
        }

        public void DeleteAllAnimalImages(int Animal_ID)
        {
            DeleteAllImages(Animal_ID, Image.ImageRefTypes.Animal);
        }
    }
}
