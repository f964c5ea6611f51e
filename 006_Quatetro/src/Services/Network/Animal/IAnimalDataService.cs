using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Animal
{
    /// <summary>
    /// Animal profiles, and registering uploaded media with an animal.
    /// </summary>
    public interface IAnimalDataService : IDataService<Domains.Animal>, IRequestable
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the animal with the given id.
        /// </summary>
        Task<Domains.Animal> Get(int id, bool IgnoreCache);

        /// <summary>
        /// Adds uploaded pictures, given as (file ident, mime type) pairs, to the animal; mainIdx
        /// names the one that becomes the profile picture (negative for none).
        /// </summary>
        Task<ChangeResult> AddImages(Domains.Animal animal, List<Tuple<string, string>> files, string ident, List<string> descr, int mainIdx);

        /// <summary>
        /// Adds uploaded videos to the animal; classic holds "1" (classic members may watch) or "0"
        /// per video.
        /// </summary>
        Task<ChangeResult> AddVideos(Domains.Animal animal, List<string> files, string ident, List<string> classic, List<string> descr, int mainIdx);

        /// <summary>
        /// Sets the uploaded file with the given hash as the animal's profile picture.
        /// </summary>
        Task<ChangeResult> ChangeProfilePic(Domains.Animal animal, string hash, string ident);
    }
}
