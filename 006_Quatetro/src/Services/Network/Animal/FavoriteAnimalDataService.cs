using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Joker.Job;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Animal
{
    /// <summary>
    /// Favourite animals. The list comes straight from the server (it is not kept in the animal
    /// repository, whose entries stay whole animals); subscribing and unsubscribing also update the
    /// stored animal's IsFavorite.
    /// </summary>
    public class FavoriteAnimalDataService : DataService<Domains.Animal>, IFavoriteAnimalDataService
    {
        const string BASE_URL = "favorites/animals";

        public ImageDimension.DIM_Types ImageDim { get; set; }

        public FavoriteAnimalDataService(IMvxJsonRestClient restClient, IAnimalRepositoryService repository, IRequestBuilderService builder)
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
        /// For example, limit 10 and offset 20 gives "favorites/animals?limit=10&amp;offset=20&amp;dim=400x300".
        /// </summary>
        string IPaginatable.CollectionPath(int limit, int offset)
        {
            return $"{BASE_URL}?limit={limit}&offset={offset}&dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        public async Task<List<Domains.Animal>> GetCollection(ProcessingJobPaginated ProcessJob, bool IgnoreCache)
        {
            var wrapper = await GetCollection<Meta>(
                new QueryCollection_Meta_Paginable<Domains.Animal>(this, ProcessJob.Limit, ProcessJob.Offset)
                {
                    UseRepository = false
                },
                IgnoreCache);

            ProcessJob.ItemsAdded(wrapper?.Items);
            ProcessJob.UpdateTotal(wrapper?.MetaData?.Total ?? 0);

            return wrapper?.Items ?? new List<Domains.Animal>();
        }

        /// <summary>
        /// PATCH "favorites/animals/{id}" without a body.
        /// </summary>
        public async Task<ChangeResult> Subscribe(Domains.Animal animal)
        {
            var result = await Change(new PathChangeItem<Domains.Animal>(this, $"{BASE_URL}/{animal.ID}", RequestBuilderServiceCore.RequestTypes.Patch, null, animal));
            SetFavorite(animal, true);
            return result;
        }

        /// <summary>
        /// DELETE "favorites/animals/{id}" without a body; the animal itself stays stored.
        /// </summary>
        public async Task<ChangeResult> Unsubscribe(Domains.Animal animal)
        {
            var result = await Change(new PathChangeItem<Domains.Animal>(this, $"{BASE_URL}/{animal.ID}", RequestBuilderServiceCore.RequestTypes.Delete, null, animal));
            SetFavorite(animal, false);
            return result;
        }

        /// <summary>
        /// Runs only after the server accepted the change (a failure throws before); the caller's
        /// instance and the stored copy both get the new state.
        /// </summary>
        private void SetFavorite(Domains.Animal animal, bool IsFavorite)
        {
            animal.IsFavorite = IsFavorite;

            var stored = m_Repository.Find(animal.ID);
            if (stored != null && stored.IsFavorite != IsFavorite)
            {
                stored.IsFavorite = IsFavorite;
                m_Repository.Update(stored);
            }
        }
    }
}
