using Newtonsoft.Json;
using Quatetro.Utils;
using System.Globalization;

namespace Quatetro.Domains
{
    /// <summary>
    /// A litter: what a breeding plan led to, with the mating and litter dates and the number of
    /// puppies. Breeder, Father and Mother are filled locally from their ids.
    /// </summary>
    public class Breed : BreedPlanning
    {
        [JsonProperty("mating_at")]
        public long Matingday { get; set; }

        [JsonIgnore]
        public string Matingday_Formatted
        {
            get
            {
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Matingday).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        [JsonProperty("litter_at")]
        public long Litterday { get; set; }

        [JsonIgnore]
        public string Litterday_Formatted
        {
            get
            {
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Litterday).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Only a string in the db, as in NewsReferrer.
        /// </summary>
        [JsonProperty("litter_count")]
        public string LitterCount { get; set; }
    }
}
