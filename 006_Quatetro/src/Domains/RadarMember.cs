using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// A member found by the radar. Distance, DistanceStr and Bearing are worked out on the device
    /// from Coordinates and the own position, so they are not read from JSON.
    /// </summary>
    public class RadarMember : EntityBase
    {
        /// <summary>
        /// Member id as text, as the radar service sends it; parse it to open the member.
        /// </summary>
        [JsonProperty("userid")]
        public string UserId { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// Home city from the profile.
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// City of the last reported position; the views fall back to City when it is empty.
        /// </summary>
        [JsonProperty("current_city")]
        public string CurrentCity { get; set; }

        [JsonProperty("coordinates")]
        public LatLong Coordinates { get; set; }

        /// <summary>
        /// Distance to the own position, in metres.
        /// </summary>
        [JsonIgnore]
        public double Distance { get; set; }

        /// <summary>
        /// Distance with its unit, for show.
        /// </summary>
        [JsonIgnore]
        public string DistanceStr { get; set; }

        /// <summary>
        /// Direction from the own position, in degrees.
        /// </summary>
        [JsonIgnore]
        public double Bearing { get; set; }
    }
}
