using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Entities;
using Joker.Job;
using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Image
{
    /// <summary>
    /// Images of one album, paged with their paging information.
    /// </summary>
    public interface IAlbumImageDataService : IPagedMeta_DataService<Domains.Image, Meta>
    {
        /// <summary>
        /// Loads the page the job points at and reports the items and the total to the job.
        /// </summary>
        Task<List<Domains.Image>> GetCollection(int AlbumID, ProcessingJobPaginated ProcessJob, bool IgnoreCache);
    }
}
