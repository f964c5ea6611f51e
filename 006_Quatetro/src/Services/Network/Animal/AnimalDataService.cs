/*
 * Serves animals from the "animals" resource. Get reads through QueryAnimal_ByID, whose Find fills
 * in the child lists of a stored animal. AddImages, AddVideos and ChangeProfilePic send media
 * change requests to the animal's sub-paths. Each fills a MediaUploadPackage differently and uses
 * its own path and HTTP verb. ImageDim, 350x250 unless a caller changes it, sets the dim parameter
 * of ResourcePath.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Echo;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Quatetro.Services.Network.Upload;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Animal
{
    public class AnimalDataService : DataService<Domains.Animal>, IAnimalDataService
    {
        const string BASE_URL = "animals";

        /// <summary>
        /// Reads a stored animal together with the owners, breeders, images and videos it refers
        /// to, so an animal answered from the repository (e.g. offline) carries whole children.
        /// </summary>
        public class QueryAnimal_ByID : QueryItem_ByID<Domains.Animal>
        {
            public QueryAnimal_ByID(IRequestable CapabilityType, int NeededID)
                : base(CapabilityType, NeededID)
            {
            }

            public override Domains.Animal Find(IRepositoryService<Domains.Animal> Repository)
            {
                // Without an open database connection, the base query's own Find is used, and no
                // child lists are filled in.
                if (DBHelper.Connection == null)
                    return base.Find(Repository);

                // Each Include resolves one referenced list as the document is read; a list not
                // named here is not resolved by this query.
                return DBHelper.Connection.GetCollection<Domains.Animal>()
                    .Include(a => a.Owners)
                    .Include(a => a.Breeders)
                    .Include(a => a.Images)
                    .Include(a => a.Videos)
                    .FindById(ID);
            }
        }

        /// <summary>
        /// Read on every ResourcePath call, so a new value applies to the next path built.
        /// </summary>
        public ImageDimension.DIM_Types ImageDim { get; set; }

        public AnimalDataService(IMvxJsonRestClient restClient, IAnimalRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_MONTH;
            ImageDim = ImageDimension.DIM_Types.DIM_350_250;
        }

        /// <summary>
        /// For example, animal 42 at 640x480 gives "animals/42?dim=640x480".
        /// </summary>
        public string ResourcePath(int id)
        {
            return $"{BASE_URL}/{id}?dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        public Task<Domains.Animal> Get(int id, bool IgnoreCache)
        {
            // This query is used instead of the plain id query, so an animal answered from the
            // repository comes with its owners, breeders, images and videos filled in.
            return this.Get(new QueryAnimal_ByID(this, id), IgnoreCache);
        }

        /// <summary>
        /// POST "animals/{id}/images" with the file idents, their descriptions and the main picture.
        /// </summary>
        public Task<ChangeResult> AddImages(Domains.Animal animal, List<Tuple<string, string>> files, string ident, List<string> descr, int mainIdx)
        {
            // The same package shape as AlbumDataService.AddImages, sent to the animal's own
            // images path.
            var package = MediaUploadPackage.FromUploadedFiles(files, ident, descr, mainIdx);

            return Change(new PathChangeItem<Domains.Animal>(this, $"{BASE_URL}/{animal.ID}/images", RequestBuilderServiceCore.RequestTypes.Post, package, animal));
        }

        /// <summary>
        /// POST "animals/{id}/videos"; classic holds "1" or "0" per video.
        /// </summary>
        public Task<ChangeResult> AddVideos(Domains.Animal animal, List<string> files, string ident, List<string> classic, List<string> descr, int mainIdx)
        {
            // A null file list becomes an empty list. A negative mainIdx leaves Main null, so no
            // video is marked as main; for example, -1 marks none and 0 marks the first video.
            var package = new MediaUploadPackage
            {
                Files = files ?? new List<string>(),
                Ident = ident,
                Classic = classic,
                Descriptions = descr,
                Main = mainIdx >= 0 ? mainIdx : (int?)null
            };

            return Change(new PathChangeItem<Domains.Animal>(this, $"{BASE_URL}/{animal.ID}/videos", RequestBuilderServiceCore.RequestTypes.Post, package, animal));
        }

        /// <summary>
        /// PUT "animals/{id}/profile", as MemberDataService does for members.
        /// </summary>
        public Task<ChangeResult> ChangeProfilePic(Domains.Animal animal, string hash, string ident)
        {
            // The single hash is the only file; Main, Classic and Descriptions stay unset.
            var package = new MediaUploadPackage { Files = new List<string> { hash }, Ident = ident };

            // Uses PUT on the profile sub-path, where the image and video methods use POST.
            return Change(new PathChangeItem<Domains.Animal>(this, $"{BASE_URL}/{animal.ID}/profile", RequestBuilderServiceCore.RequestTypes.Put, package, animal));
        }
    }
}
