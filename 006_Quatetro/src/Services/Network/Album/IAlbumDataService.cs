using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Album
{
    /// <summary>
    /// Albums, and adding or removing their pictures.
    /// </summary>
    public interface IAlbumDataService : IDataService<Domains.Album>, IRequestable
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the album with the given id.
        /// </summary>
        Task<Domains.Album> Get(int id, bool IgnoreCache);

        /// <summary>
        /// Adds uploaded pictures, given as (file ident, mime type) pairs, to the album; mainIdx
        /// names the one that becomes the album picture (negative for none).
        /// </summary>
        Task<ChangeResult> AddImages(Domains.Album album, List<Tuple<string, string>> files, string ident, List<string> descr, int mainIdx);

        /// <summary>
        /// Removes the pictures at the given 0-based positions of the album (album order).
        /// </summary>
        Task<ChangeResult> DeleteImages(Domains.Album album, int[] positions);
    }
}
