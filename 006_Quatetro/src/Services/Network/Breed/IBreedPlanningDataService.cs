using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Quatetro.Domains;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Breed
{
    /// <summary>
    /// Breed plannings (planned litters); each names the breed it belongs to.
    /// </summary>
    public interface IBreedPlanningDataService : IDataService<BreedPlanning>, IRequestable
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the breed planning with the given id.
        /// </summary>
        Task<BreedPlanning> Get(int id, bool IgnoreCache);
    }
}
