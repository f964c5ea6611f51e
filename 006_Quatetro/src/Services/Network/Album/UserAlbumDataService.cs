using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using Joker.Job;
using Quatetro.Services.Network.CommonChilds;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Album
{
    public class UserAlbumDataService : PagedMeta_DataService<Domains.Album, Meta>, IUserAlbumDataService
    {
        public UserAlbumDataService(IMvxJsonRestClient restClient, IAlbumRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = Echo.Contracts.CacheDuration.ONE_MONTH;
        }

        /// <summary>
        /// For example, member 7 with limit 10 and offset 0 gives
        /// "users/7/albums?limit=10&amp;offset=0&amp;dim=205x205_min".
        /// </summary>
        public override string GenerateCollectionPath(int Parent_Data_ID, int limit, int offset, ImageDimension.DIM_Types DimType)
        {
            return $"users/{Parent_Data_ID}/albums?limit={limit}&offset={offset}&dim={ImageDimension.Get_DimType_Name(DimType)}";
        }

        /// <summary>
        /// The album repository is not kept per member, so pages bypass it here; LoadAlbums stores
        /// them and links them to the member.
        /// </summary>
        public override Task<EntityMeta<Meta, Domains.Album>> GetCollection(int limit, int offset, bool IgnoreCache)
        {
            return base.GetCollection<Meta>(
                new QueryCollection_Meta_Paginable<Domains.Album>(this, limit, offset)
                {
                    UseRepository = false
                },
                IgnoreCache,
                false);
        }

        /// <summary>
        /// Loads the job's next page of the member's albums and appends it to TargetMember.Albums;
        /// a first page (offset 0) starts the list anew. A page shorter than the limit marks the
        /// member's albums complete. Returns the new albums. Without an answer from the server the
        /// albums the member already holds are returned for a first page.
        /// </summary>
        public static async Task<List<Domains.Album>> LoadAlbums(Domains.Member TargetMember, ProcessingJobPaginated SubProcessJob, bool IgnoreCache)
        {
            var albumRepository = Mvx.IoCProvider.Resolve<IAlbumRepositoryService>();

            if (TargetMember.AllAlbumsLoaded && TargetMember.Albums != null && !IgnoreCache && SubProcessJob.Offset == 0)
            {
                var stored = Resolve(TargetMember.Albums, albumRepository);
                SubProcessJob.ItemsAdded(stored);
                SubProcessJob.UpdateTotal(stored.Count);
                return stored;
            }

            var dataService = Mvx.IoCProvider.Resolve<IUserAlbumDataService>();
            var page = await dataService.GetCollection(TargetMember.ID, SubProcessJob.Limit, SubProcessJob.Offset, true);
            var newAlbums = page?.Items;

            if (newAlbums == null)
            {
                // No answer (e.g. offline): nothing new; a first page shows what is stored.
                SubProcessJob.NoNewItemsAdded();
                return SubProcessJob.Offset == 0 && TargetMember.Albums != null
                    ? Resolve(TargetMember.Albums, albumRepository)
                    : new List<Domains.Album>();
            }

            SubProcessJob.UpdateTotal(page.MetaData?.Total ?? 0);

            if (SubProcessJob.Offset == 0 || TargetMember.Albums == null)
                TargetMember.Albums = new List<Domains.Album>();

            TargetMember.AllAlbumsLoaded = newAlbums.Count < SubProcessJob.Limit;

            foreach (var album in newAlbums)
            {
                albumRepository.InsertOrReplace(album);
            }
            TargetMember.Albums.AddRange(newAlbums);
            SubProcessJob.ItemsAdded(newAlbums);

            // The member keeps its albums as references, so they are stored first (above).
            Mvx.IoCProvider.Resolve<IMemberRepositoryService>().Update(TargetMember);

            return newAlbums;
        }

        /// <summary>
        /// A member read from the repository holds album references with only their ids; the
        /// stored albums replace them.
        /// </summary>
        private static List<Domains.Album> Resolve(List<Domains.Album> Albums, IAlbumRepositoryService Repository)
        {
            return Albums
                .Where(album => album != null)
                .Select(album => Repository.Find(album.ID) ?? album)
                .ToList();
        }
    }
}
