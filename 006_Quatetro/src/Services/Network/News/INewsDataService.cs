using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Joker.Job;
using Quatetro.Utils;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// The news feed, newest first, kept in the news repository.
    /// </summary>
    public interface INewsDataService : IDataService<Domains.News>, IPaginatable_Meta
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the next page of the job (its Limit and Offset), stores it and advances the job;
        /// returns the stored page.
        /// </summary>
        Task<List<Domains.News>> GetCollection(ProcessingJobPaginated ProcessJob, bool IgnoreCache);
    }
}
