using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Breed
{
    public class BreedDataService : DataService<Domains.Breed>, IBreedDataService
    {
        const string BASE_URL = "breeds";

        public ImageDimension.DIM_Types ImageDim { get; set; }

        public BreedDataService(IMvxJsonRestClient restClient, IBreedRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_MONTH;
            ImageDim = ImageDimension.DIM_Types.DIM_400_300;
        }

        /// <summary>
        /// For example, breed 12 gives "breeds/12?dim=400x300".
        /// </summary>
        public string ResourcePath(int id)
        {
            return $"{BASE_URL}/{id}?dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        /// <summary>
        /// The breed fetched on its own is whole, so it replaces an incomplete list entry in the
        /// repository.
        /// </summary>
        public Task<Domains.Breed> Get(int id, bool IgnoreCache)
        {
            return this.Get(new QueryItem_ByID<Domains.Breed>(this, id), IgnoreCache);
        }
    }
}
