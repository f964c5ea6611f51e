/*
 * Holds a longitude and latitude read from JSON, plus a RadarMember reference that is JsonIgnore
 * and set only by code.
 */
using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    public class LatLong : EntityBase
    {
        [JsonIgnore]
        public RadarMember Member { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }
    }
}
