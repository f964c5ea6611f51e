using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;

namespace Quatetro.Domains
{
    /// <summary>
    /// Photo album of a member. Its images come page by page from their own endpoint and are
    /// added locally.
    /// </summary>
    public class Album : EntityFragmentable
    {
        [JsonProperty("created_at")]
        public long Create_Date { get; set; }

        [JsonIgnore]
        public string Create_Date_Formatted
        {
            get
            {
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Create_Date).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Total number of images; kept in step with the paging total once images are loaded.
        /// </summary>
        [JsonProperty("image_count")]
        public int ImageCount { get; set; }

        /// <summary>
        /// Images loaded so far, in page order; AllImagesLoaded tells whether the list is complete.
        /// </summary>
        [JsonIgnore]
        public List<Image> Images { get; set; }

        [JsonIgnore]
        public bool AllImagesLoaded { get; set; }
    }
}
