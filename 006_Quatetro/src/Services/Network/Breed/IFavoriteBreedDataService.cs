using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Joker.Job;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Breed
{
    /// <summary>
    /// The user's favourite breeds: a paged list, and marking or unmarking a breed.
    /// </summary>
    public interface IFavoriteBreedDataService : IDataService<Domains.Breed>, IPaginatable_Meta
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the next page of the job (its Limit and Offset) and advances the job. Entries
        /// stored whole earlier come back complete; the others are incomplete list entries.
        /// </summary>
        Task<List<Domains.Breed>> GetCollection(ProcessingJobPaginated ProcessJob, bool IgnoreCache);

        /// <summary>
        /// Marks the breed as favourite; on success the breed's IsFavorite is set.
        /// </summary>
        Task<ChangeResult> Subscribe(Domains.Breed breed);

        /// <summary>
        /// Removes the breed from the favourites; on success the breed's IsFavorite is cleared.
        /// </summary>
        Task<ChangeResult> Unsubscribe(Domains.Breed breed);
    }
}
