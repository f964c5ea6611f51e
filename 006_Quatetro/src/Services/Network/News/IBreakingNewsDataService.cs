using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Quatetro.Utils;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// A single news item with its media, e.g. for the picture gallery of a news entry.
    /// </summary>
    public interface IBreakingNewsDataService : IDataService<Domains.News>, IRequestable
    {
        /// <summary>
        /// Image size the server is asked for the media.
        /// </summary>
        ImageDimension.DIM_Types MediaDim { get; set; }

        /// <summary>
        /// Loads the news item with the given id.
        /// </summary>
        Task<Domains.News> Get(int id, bool IgnoreCache);
    }
}
