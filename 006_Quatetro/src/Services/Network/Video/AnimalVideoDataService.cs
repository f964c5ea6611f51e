/*
 * Loads an animal's videos page by page from animals/{id}/videos; the response meta also says
 * whether those videos are locked. LoadVideos fetches one page sized by a paginated job and saves
 * each video to the video repository. It appends the videos to the animal, reports totals and new
 * items to the job, then saves the animal. VideosLocked asks for a one-item page only to read the
 * lock flag.
 */
using Echo.Contracts;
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
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Quatetro.Services.Network.Video
{
    public class AnimalVideo_MetaData : Meta
    {
        [Newtonsoft.Json.JsonPropertyAttribute("is_locked")]
        public bool IsLocked { get; set; }
    }
    public class AnimalVideoDataService : PagedMeta_DataService<Domains.Video, AnimalVideo_MetaData>, IAnimalVideoDataService
    {
        public AnimalVideoDataService(IMvxJsonRestClient restClient, IVideoRepositoryService repository, IRequestBuilderService builder) : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_MONTH;
            ImageDim = ImageDimension.DIM_Types.DIM_300_400;
        }

        /// <summary>
        /// Example: Parent_Data_ID 5, limit 20 and offset 40 give
        /// animals/5/videos?limit=20&amp;offset=40&amp;dim= followed by the name of the dimension
        /// type.
        /// </summary>
        public override string GenerateCollectionPath(int Parent_Data_ID, int limit, int offset, ImageDimension.DIM_Types DimType)
        {
            return $"animals/{Parent_Data_ID}/videos?limit={limit}&offset={offset}&dim={ImageDimension.Get_DimType_Name(DimType)}";
        }

        public override Task<EntityMeta<AnimalVideo_MetaData, Domains.Video>> GetCollection(int limit, int offset, bool IgnoreCache)
        {
            return GetCollection<AnimalVideo_MetaData>(new QueryCollection_Video_Paginable(this, Domains.Video.RefTypes.Animal, m_Parent_Data_ID, limit, offset), IgnoreCache);
        }

        public static async Task LoadVideos(Domains.Animal TargetAnimal, ProcessingJobPaginated SubProcessJob, bool IgnoreCache)
        {
            // Once every video is loaded, the network is skipped unless IgnoreCache asks for a
            // reload.
            if (TargetAnimal.AllVideosLoaded && !IgnoreCache)
                return;

            IAnimalVideoDataService VideoDataService = Mvx.IoCProvider.Resolve<IAnimalVideoDataService>();

            EntityMeta<AnimalVideo_MetaData, Domains.Video> videoEntityMeta = await VideoDataService.GetCollection(TargetAnimal.ID, SubProcessJob.Limit, SubProcessJob.Offset, true);
            List<Domains.Video> newVideos = videoEntityMeta.Items;
            SubProcessJob.UpdateTotal(videoEntityMeta?.MetaData?.Total??0);

            // A short page marks the end: with limit 20, a page of 12 videos, or no list at all,
            // sets AllVideosLoaded.
            if (newVideos == null || newVideos.Count < SubProcessJob.Limit)
                TargetAnimal.AllVideosLoaded = true;

            if (newVideos != null && newVideos.Count > 0)
            {
                foreach (Domains.Video item in newVideos)
                    VideoDataService.Repository.InsertOrReplace(item);

                if (TargetAnimal.Videos == null)
                    TargetAnimal.Videos = newVideos;
                else
                    TargetAnimal.Videos.AddRange(newVideos);

                SubProcessJob.ItemsAdded(newVideos);
            }

            // The animal is written back on every call that gets this far, even when no videos
            // came, so AllVideosLoaded is stored too.
            Mvx.IoCProvider.Resolve<IAnimalRepositoryService>().Update(TargetAnimal);

        }

        public static async Task<bool> VideosLocked(Domains.Animal TargetAnimal)
        {
            // Without a response or meta data, the videos count as locked.
            return (await Mvx.IoCProvider.Resolve<IAnimalVideoDataService>().GetCollection(TargetAnimal.ID, 1, 0, true))?.MetaData?.IsLocked ?? true;
        }
    }
}
