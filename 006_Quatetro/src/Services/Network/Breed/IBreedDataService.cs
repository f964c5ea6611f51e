using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Breed
{
    /// <summary>
    /// Breeds (litters).
    /// </summary>
    public interface IBreedDataService : IDataService<Domains.Breed>, IRequestable
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the breed with the given id.
        /// </summary>
        Task<Domains.Breed> Get(int id, bool IgnoreCache);
    }
}
