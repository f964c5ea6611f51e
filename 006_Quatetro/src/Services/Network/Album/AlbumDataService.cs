/*
 * Serves albums from the "albums" resource: Get wraps an id in a plain QueryItem_ByID for the base
 * Get, and AddImages and DeleteImages send change requests to the album's "images" sub-path.
 * ImageDim, 200x150 unless a caller changes it, fills the dim parameter that ResourcePath adds.
 * DeleteImages also edits the album kept in m_Repository, which it shares with the base class,
 * after its request returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Newtonsoft.Json;
using Quatetro.Services.Network.Upload;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Album
{
    public class AlbumDataService : DataService<Domains.Album>, IAlbumDataService
    {
        const string BASE_URL = "albums";

        /// <summary>
        /// Body of DeleteImages: {"positions":[0-based positions]}.
        /// </summary>
        public class DeleteImagesPackage
        {
            [JsonProperty("positions")]
            public List<int> Positions { get; set; }
        }

        /// <summary>
        /// Read on every ResourcePath call, so a new value applies to the next path built.
        /// </summary>
        public ImageDimension.DIM_Types ImageDim { get; set; }

        public AlbumDataService(IMvxJsonRestClient restClient, IAlbumRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_MONTH;
            ImageDim = ImageDimension.DIM_Types.DIM_200_150;
        }

        /// <summary>
        /// For example, album 9 gives "albums/9?dim=200x150".
        /// </summary>
        public string ResourcePath(int id)
        {
            return $"{BASE_URL}/{id}?dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        public Task<Domains.Album> Get(int id, bool IgnoreCache)
        {
            // A plain id query; unlike AnimalDataService's query, it adds no child lists to an
            // album read from the repository.
            return this.Get(new QueryItem_ByID<Domains.Album>(this, id), IgnoreCache);
        }

        /// <summary>
        /// POST "albums/{id}/images" with the file idents, their descriptions and the main picture.
        /// </summary>
        public Task<ChangeResult> AddImages(Domains.Album album, List<Tuple<string, string>> files, string ident, List<string> descr, int mainIdx)
        {
            var package = MediaUploadPackage.FromUploadedFiles(files, ident, descr, mainIdx);

            return Change(new PathChangeItem<Domains.Album>(this, $"{BASE_URL}/{album.ID}/images", RequestBuilderServiceCore.RequestTypes.Post, package, album));
        }

        /// <summary>
        /// DELETE "albums/{id}/images" with the positions as body; the album itself stays stored.
        /// On success the stored album no longer counts its pictures as all loaded.
        /// </summary>
        public async Task<ChangeResult> DeleteImages(Domains.Album album, int[] positions)
        {
            // A null array becomes an empty list, so the body is {"positions":[]} and the count
            // subtracted below is 0.
            var package = new DeleteImagesPackage { Positions = (positions ?? new int[0]).ToList() };

            var result = await Change(new PathChangeItem<Domains.Album>(this, $"{BASE_URL}/{album.ID}/images", RequestBuilderServiceCore.RequestTypes.Delete, package, album));

            // Only an album already stored is adjusted; if none is stored, nothing is inserted.
            var stored = m_Repository.Find(album.ID);
            if (stored != null)
            {
                // The count is floored at zero. For example, ImageCount 3 with 5 positions gives
                // 0, and ImageCount 10 with 2 positions gives 8.
                stored.ImageCount = Math.Max(0, stored.ImageCount - package.Positions.Count);
                // The stored picture list no longer matches the album, so it is no longer marked
                // complete.
                stored.AllImagesLoaded = false;
                m_Repository.Update(stored);
            }

            return result;
        }
    }
}
