/*
 * Loads single breed plannings by id through the inherited DataService, keeping them for a month;
 * ResourcePath builds each request path from the id and the image size currently set in ImageDim.
 */
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using Quatetro.Domains;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Breed
{
    public class BreedPlanningDataService : DataService<BreedPlanning>, IBreedPlanningDataService
    {
        /// <summary>
        /// Base path for every planning request.
        /// </summary>
        const string BASE_URL = "breedplannings";

        public ImageDimension.DIM_Types ImageDim { get; set; }

        public BreedPlanningDataService(IMvxJsonRestClient restClient, IBreedPlanningRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_MONTH;
            // Default image size, changeable through ImageDim before a request.
            ImageDim = ImageDimension.DIM_Types.DIM_400_300;
        }

        /// <summary>
        /// For example, planning 3 gives "breedplannings/3?dim=400x300".
        /// </summary>
        public string ResourcePath(int id)
        {
            return $"{BASE_URL}/{id}?dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        public Task<BreedPlanning> Get(int id, bool IgnoreCache)
        {
            // Wraps the id in a QueryItem_ByID bound to this service and lets the inherited Get
            // run it.
            return this.Get(new QueryItem_ByID<BreedPlanning>(this, id), IgnoreCache);
        }
    }
}
