using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using Joker.Job;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Breed
{
    /// <summary>
    /// Favourite breeds, kept in the breed repository (see QueryCollection_Favorite_Breeds);
    /// subscribing and unsubscribing also update the stored breed's IsFavorite.
    /// </summary>
    public class FavoriteBreedDataService : DataService<Domains.Breed>, IFavoriteBreedDataService
    {
        const string BASE_URL = "favorites/breeds";

        public ImageDimension.DIM_Types ImageDim { get; set; }

        public FavoriteBreedDataService(IMvxJsonRestClient restClient, IBreedRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_DAY;
            ImageDim = ImageDimension.DIM_Types.DIM_400_300;
        }

        string ICollectable.CollectionPath()
        {
            return $"{BASE_URL}?dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        /// <summary>
        /// For example, limit 10 and offset 0 gives "favorites/breeds?limit=10&amp;offset=0&amp;dim=400x300".
        /// </summary>
        string IPaginatable.CollectionPath(int limit, int offset)
        {
            return $"{BASE_URL}?limit={limit}&offset={offset}&dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        public async Task<List<Domains.Breed>> GetCollection(ProcessingJobPaginated ProcessJob, bool IgnoreCache)
        {
            var wrapper = await GetCollection<Meta>(
                new QueryCollection_Favorite_Breeds(this, ProcessJob.Limit, ProcessJob.Offset, !IgnoreCache),
                IgnoreCache);

            ProcessJob.ItemsAdded(wrapper?.Items);
            ProcessJob.UpdateTotal(wrapper?.MetaData?.Total ?? 0);

            return wrapper?.Items ?? new List<Domains.Breed>();
        }

        /// <summary>
        /// PATCH "favorites/breeds/{id}" without a body.
        /// </summary>
        public async Task<ChangeResult> Subscribe(Domains.Breed breed)
        {
            var result = await Change(new PathChangeItem<Domains.Breed>(this, $"{BASE_URL}/{breed.ID}", RequestBuilderServiceCore.RequestTypes.Patch, null, breed));
            SetFavorite(breed, true);
            return result;
        }

        /// <summary>
        /// DELETE "favorites/breeds/{id}" without a body; the breed itself stays stored.
        /// </summary>
        public async Task<ChangeResult> Unsubscribe(Domains.Breed breed)
        {
            var result = await Change(new PathChangeItem<Domains.Breed>(this, $"{BASE_URL}/{breed.ID}", RequestBuilderServiceCore.RequestTypes.Delete, null, breed));
            SetFavorite(breed, false);
            return result;
        }

        /// <summary>
        /// Runs only after the server accepted the change; the caller's instance and the stored
        /// copy both get the new state.
        /// </summary>
        private void SetFavorite(Domains.Breed breed, bool IsFavorite)
        {
            breed.IsFavorite = IsFavorite;

            var stored = m_Repository.Find(breed.ID);
            if (stored != null && stored.IsFavorite != IsFavorite)
            {
                stored.IsFavorite = IsFavorite;
                m_Repository.Update(stored);
            }
        }
    }
}
