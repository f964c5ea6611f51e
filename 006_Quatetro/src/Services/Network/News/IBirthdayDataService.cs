using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Quatetro.Domains;
using Quatetro.Utils;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// Coming birthdays of the user's contacts, the next one first.
    /// </summary>
    public interface IBirthdayDataService : IDataService<Birthday>, ICollectable
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the birthdays; without an answer from the server the stored ones are returned.
        /// </summary>
        Task<List<Birthday>> GetCollection(bool IgnoreCache);
    }
}
