using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// Video metadata; the kind of owner and the owner id are set locally, not taken from JSON.
    /// </summary>
    public class Video : EntityBase
    {
        public enum RefTypes
        {
            Unknown = 0,
            Animal = 1,
            Breed = 2
        }

        [JsonIgnore]
        public int RefType_Value { get; set; }

        [JsonIgnore]
        public RefTypes RefType
        {
            get { return (RefTypes)RefType_Value; }
            set { this.RefType_Value = (int)value; }
        }

        /// <summary>
        /// Id of the animal or breed that RefType names.
        /// </summary>
        [JsonIgnore]
        public int Referrer_ID { get; set; }

        [JsonProperty("src")]
        public string Source { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("has_audio")]
        public bool HasAudio { get; set; }

        [JsonProperty("is_premium")]
        public bool IsPremium { get; set; }

        /// <summary>
        /// Place of the video in the owner's list; lists are sorted by it.
        /// </summary>
        [JsonProperty("position")]
        public int Position { get; set; }

        /// <summary>
        /// Last path segment of Source, the key the video player registers under; null without a
        /// Source.
        /// </summary>
        [JsonIgnore]
        public string UniqueHash
        {
            get
            {
                if (string.IsNullOrEmpty(Source))
                {
                    return null;
                }

                // The query is dropped first. Example: "http://host/v/clip.mp4?t=1" gives "clip.mp4".
                string path = Source.Split('?')[0].TrimEnd('/');

                return path.Substring(path.LastIndexOf('/') + 1);
            }
        }
    }
}
