using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Quatetro.Services.Network.Upload
{
    /// <summary>
    /// Body that registers files already sent to the upload host with an animal or album:
    /// {"files":[file idents],"mimes":[...],"ident":"upload-host ident","descriptions":[...],
    /// "classic":["1"|"0"],"main":index}. Lists that are not given are left out.
    /// </summary>
    public class MediaUploadPackage
    {
        /// <summary>
        /// Idents the upload host returned for the files, in upload order.
        /// </summary>
        [JsonProperty("files")]
        public List<string> Files { get; set; }

        [JsonProperty("mimes", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Mimes { get; set; }

        /// <summary>
        /// Ident of the upload batch (from utils/uploadhost).
        /// </summary>
        [JsonProperty("ident")]
        public string Ident { get; set; }

        /// <summary>
        /// One description per file, positionally.
        /// </summary>
        [JsonProperty("descriptions", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Descriptions { get; set; }

        /// <summary>
        /// Videos only: "1" when classic members may watch the video, "0" for premium only.
        /// </summary>
        [JsonProperty("classic", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Classic { get; set; }

        /// <summary>
        /// Position of the file that becomes the main picture; left out when none is chosen.
        /// </summary>
        [JsonProperty("main", NullValueHandling = NullValueHandling.Ignore)]
        public int? Main { get; set; }

        /// <summary>
        /// Package for uploaded files given as (file ident, mime type) pairs, as the upload helper
        /// returns them. A negative main index means no main picture.
        /// </summary>
        public static MediaUploadPackage FromUploadedFiles(List<Tuple<string, string>> Files, string Ident, List<string> Descriptions, int MainIndex)
        {
            return new MediaUploadPackage
            {
                Files = Files?.Select(f => f.Item1).ToList() ?? new List<string>(),
                Mimes = Files?.Select(f => f.Item2).ToList(),
                Ident = Ident,
                Descriptions = Descriptions,
                Main = MainIndex >= 0 ? MainIndex : (int?)null
            };
        }
    }
}
