/*
 * Describes a news media item read from JSON: source, thumbnail, URL, premium flag, teaser seconds
 * and media type number. Two locally kept flags, IsWatched and ShowPremiumHint, are never
 * serialized, and IsWatched decides together with the teaser value whether the teaser may play.
 */
using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    public class NewsMedia : EntityBase
    {
        public enum MediaTypes
        {
            TYPE_PICTURE = 0,
            TYPE_MOVIE = 1,
            TYPE_LIVESTREAM = 2,
            TYPE_Promotion = 3,
        }

        public News News { get; set; }

        public int News_ID { get; set; }

        [JsonProperty("src")]
        public string Source { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("is_premium")]
        public bool IsPremium { get; set; }

        /// <summary>
        /// A number which indicates the remaining teaser time (in seconds)
        /// </summary>
        [JsonProperty("teaser")]
        public int Teaser { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("type")]
        public int Media_Type_Value { get; set; }

        /// <summary>
        /// Whether this entity has been completed watched
        /// </summary>
        [JsonIgnore]
        public bool IsWatched { get; set; } = false;

        [JsonIgnore]
        public bool CanPlayTeaser
        {
            get
            {
                // Returns true when there is no teaser (0) or when a positive teaser has not been
                // watched. Teaser 30 with IsWatched true gives false, and a negative Teaser always
                // gives false.
                return Teaser == 0 || (Teaser > 0 && IsWatched == false);
            }
        }

        [JsonIgnore]
        public MediaTypes Media_Type
        {
            // Read-only; the type changes only through Media_Type_Value. Numbers above 3 cast to
            // unnamed values.
            get { return (MediaTypes)Media_Type_Value; }
        }

        [JsonIgnore]
        public bool ShowPremiumHint { get; set; }
    }
}
