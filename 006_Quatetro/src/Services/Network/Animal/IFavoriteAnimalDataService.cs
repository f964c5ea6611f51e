using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Joker.Job;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Animal
{
    /// <summary>
    /// The user's favourite animals: a paged list, and marking or unmarking an animal.
    /// </summary>
    public interface IFavoriteAnimalDataService : IDataService<Domains.Animal>, IPaginatable_Meta
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the next page of the job (its Limit and Offset) and advances the job.
        /// </summary>
        Task<List<Domains.Animal>> GetCollection(ProcessingJobPaginated ProcessJob, bool IgnoreCache);

        /// <summary>
        /// Marks the animal as favourite; on success the animal's IsFavorite is set.
        /// </summary>
        Task<ChangeResult> Subscribe(Domains.Animal animal);

        /// <summary>
        /// Removes the animal from the favourites; on success the animal's IsFavorite is cleared.
        /// </summary>
        Task<ChangeResult> Unsubscribe(Domains.Animal animal);
    }
}
