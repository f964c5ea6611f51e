/*
 * Loads album images page by page through PagedMeta_DataService, caching for one month at the
 * DIM_205_205_MIN size. The instance GetCollection overloads build the paths and queries. The
 * static LoadImages drives paging for an Album: it asks the resolved IAlbumImageDataService for
 * one page, writes each image to the image repository and merges the page into the album's Images.
 * It then reports progress to the ProcessingJobPaginated and saves the album through
 * IAlbumRepositoryService. Both services must be registered in the Mvx IoC container.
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

    public class AlbumImageDataService : PagedMeta_DataService<Domains.Image, Meta>, IAlbumImageDataService
    {
        public AlbumImageDataService(IMvxJsonRestClient restClient, IImageRepositoryService repository, IRequestBuilderService builder) : base(restClient, repository, builder)
        {
            CacheDuration = Echo.Contracts.CacheDuration.ONE_MONTH;
            ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
        }

        /// <summary>
        /// As in the result service, the dim value is taken from ImageDim and DimType is not read.
        /// </summary>
        public override String GenerateCollectionPath(int Parent_Data_ID, int limit, int offset, ImageDimension.DIM_Types DimType)
        {
            return string.Format("albums/{0}/images?limit={1}&offset={2}&dim={3}",
                Parent_Data_ID,
                limit,
                offset,
                ImageDimension.Get_DimType_Name(base.ImageDim));
        }

        public override Task<EntityMeta<Meta, Image>> GetCollection(int limit, int offset, bool IgnoreCache)
        {
            return base.GetCollection<Meta>(
                 new QueryCollection_Image_Paginatable_Album(this, base.ImageDim, base.m_Parent_Data_ID, limit, offset),
                 IgnoreCache,
                 false);
        }

        /// <summary>
        /// Fetches one page at the job's Limit and Offset, then reports the items and the total to
        /// the job. A null result returns null and leaves the job untouched.
        /// </summary>
        public async Task<List<Image>> GetCollection(int AlbumID, ProcessingJobPaginated ProcessJob, bool IgnoreCache)
        {
            var Result = await GetCollection(AlbumID, ProcessJob.Limit, ProcessJob.Offset, IgnoreCache);

            if (Result?.Items != null)
                ProcessJob.ItemsAdded(Result.Items);
            if (Result?.MetaData != null)
                ProcessJob.UpdateTotal(Result.MetaData.Total);

            return Result?.Items;
        }

        public static async Task<List<Image>> LoadImages(Domains.Album TargetAlbum, ProcessingJobPaginated SubProcessJob, bool IgnoreCache)
        {
            // A complete album is answered from memory with a copy, so callers can change the list
            // without touching TargetAlbum.Images.
            if (TargetAlbum.AllImagesLoaded && !IgnoreCache)
                return new List<Image>(TargetAlbum.Images ?? new List<Image>());

            var dataService = Mvx.IoCProvider.Resolve<IAlbumImageDataService>();

            // The fetch always passes true for IgnoreCache, whatever the caller asked.
            var AlbumImages = await dataService.GetCollection(TargetAlbum.ID, SubProcessJob.Limit, SubProcessJob.Offset, true);

            var newImages = AlbumImages?.Items;
            SubProcessJob.UpdateTotal(AlbumImages?.MetaData?.Total ?? 0);
            // Example: Limit 20, Offset 40 and a 12-item page mark the album complete, and the 12
            // images are appended to the 40 already held. At Offset 0 they would replace Images
            // instead.
            if (newImages == null || newImages.Count < SubProcessJob.Limit)
            {
                TargetAlbum.AllImagesLoaded = true;
            }
            if (newImages != null && newImages.Count > 0)
            {
                foreach (var img in newImages)
                {
                    dataService.Repository.InsertOrReplace(img);
                }
                if (TargetAlbum.Images == null || SubProcessJob.Offset == 0)
                    TargetAlbum.Images = newImages;
                else
                    TargetAlbum.Images.AddRange(newImages);

                SubProcessJob.ItemsAdded(newImages);
            }

            // The album is saved even when the page was empty or missing, so a change to
            // AllImagesLoaded is kept.
            var repository = Mvx.IoCProvider.Resolve<IAlbumRepositoryService>();
            repository.Update(TargetAlbum);

            return newImages;
        }
    }
}
