/*
 * Loads animal images page by page through PagedMeta_DataService, caching for one month at
 * DIM_300_400. It uses AnimalImage_MetaData as the page metadata, so a lock flag arrives with each
 * page. The static LoadImages follows the same steps as the album loader but saves the animal
 * through IAnimalRepositoryService. ImagesLocked reads the lock flag from a one-item page. Both
 * static methods resolve their services from the Mvx IoC container.
 */
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Joker.Job;
using Quatetro.Domains;
using Quatetro.Services.Network.CommonChilds;
using Quatetro.Services.Repository;
using Quatetro.Utils;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Quatetro.Services.Network.Image
{
    using Image = Quatetro.Domains.Image;

    public class AnimalImageDataService : PagedMeta_DataService<Domains.Image, AnimalImage_MetaData>, IAnimalImageDataService
    {
        public AnimalImageDataService(IMvxJsonRestClient restClient, IImageRepositoryService repository, IRequestBuilderService builder) : base(restClient, repository, builder)
        {
            CacheDuration = Echo.Contracts.CacheDuration.ONE_MONTH;
            ImageDim = ImageDimension.DIM_Types.DIM_300_400;
        }

        public override String GenerateCollectionPath(int Parent_Data_ID, int limit, int offset, ImageDimension.DIM_Types DimType)
        {
            // Unlike the album and result services, the dim value comes from the DimType argument.
            // Example: animal 9, limit 10 and offset 0 give
            // animals/9/images?limit=10&offset=0&dim= followed by that type's name.
            return string.Format("animals/{0}/images?limit={1}&offset={2}&dim={3}",
                Parent_Data_ID,
                limit,
                offset,
                ImageDimension.Get_DimType_Name(DimType));
        }

        public override Task<EntityMeta<AnimalImage_MetaData, Image>> GetCollection(int limit, int offset, bool IgnoreCache)
        {
            // The query is built with ImageRefTypes.Animal, so its repository lookups and saves
            // use the animal reference type.
            return base.GetCollection<AnimalImage_MetaData>(
                 new QueryCollection_Image_Paginatable_Animal(this, Domains.Image.ImageRefTypes.Animal, base.ImageDim, base.m_Parent_Data_ID, limit, offset),
                 IgnoreCache,
                 false);
        }

        /// <summary>
        /// Same paging rules as the album loader. A page shorter than Limit, or no page at all,
        /// marks the animal complete; the first page replaces Images and each later one is appended.
        /// </summary>
        public static async Task<List<Image>> LoadImages(Domains.Animal TargetAnimal, ProcessingJobPaginated SubProcessJob, bool IgnoreCache)
        {
            // Returns a copy, or an empty list when Images is null, so callers never receive the
            // animal's own list.
            if (TargetAnimal.AllImagesLoaded && !IgnoreCache)
                return TargetAnimal.Images == null ? new List<Image>() : new List<Image>(TargetAnimal.Images);

            var dataService = Mvx.IoCProvider.Resolve<IAnimalImageDataService>();

            var AnimalImages = await dataService.GetCollection(TargetAnimal.ID, SubProcessJob.Limit, SubProcessJob.Offset, true);

            var newImages = AnimalImages?.Items;

            // A missing page or missing metadata reports a total of 0 to the job.
            SubProcessJob.UpdateTotal(AnimalImages?.MetaData?.Total ?? 0);

            if (newImages == null || newImages.Count < SubProcessJob.Limit)
            {
                TargetAnimal.AllImagesLoaded = true;
            }
            if (newImages != null && newImages.Count > 0)
            {
                foreach (var img in newImages)
                {
                    dataService.Repository.InsertOrReplace(img);
                }
                if (TargetAnimal.Images == null || SubProcessJob.Offset == 0)
                    TargetAnimal.Images = newImages;
                else
                    TargetAnimal.Images.AddRange(newImages);

                SubProcessJob.ItemsAdded(newImages);
            }

            // The animal is saved after every fetch, including empty ones, so the AllImagesLoaded
            // flag persists.
            var repository = Mvx.IoCProvider.Resolve<IAnimalRepositoryService>();
            repository.Update(TargetAnimal);

            return newImages;
        }

        public static async Task<bool> ImagesLocked(Domains.Animal TargetAnimal)
        {
            // Only the metadata is read, so a single item at offset 0 is requested, with
            // IgnoreCache passed as true.
            var AnimalImages = await Mvx.IoCProvider.Resolve<IAnimalImageDataService>().GetCollection(TargetAnimal.ID, 1, 0, true);
            // If the page or its metadata is missing, the images are treated as locked.
            return AnimalImages?.MetaData?.IsLocked ?? true;
        }
    }
}
