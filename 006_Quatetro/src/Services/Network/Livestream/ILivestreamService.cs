using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network.ChangeData;

namespace Quatetro.Services.Network.Livestream
{
    /// <summary>
    /// Tells the server that a livestream teaser has been viewed.
    /// </summary>
    public interface ILivestreamService : IRequestable
    {
        /// <summary>
        /// Marks the livestream teaser of the given news item as viewed.
        /// </summary>
        Task<ChangeResult> MarkLivestream(int id);
    }
}
