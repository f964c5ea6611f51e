/*
 * Carries the referrer and breeding details shown with a news item, all read from JSON. These
 * cover the referrer's id, name, thumbnail, role and location; both parents' ids, names and
 * thumbnails; mating and litter times; organizations; race; and litter count. Each optional
 * display field has a paired Show flag that is true only when the stored value is non-zero or
 * non-empty.
 */
using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;
using System.Globalization;

namespace Quatetro.Domains
{
    public class NewsReferrer : EntityBase
    {
        /// <summary>
        /// News and News_ID carry no attributes, so Json.NET reads and writes them under these C#
        /// names.
        /// </summary>
        public News News { get; set; }

        public int News_ID { get; set; }

        [JsonProperty("id")]
        public int Remote_ID { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("role")]
        public int AccountType_Value { get; set; }

        [JsonIgnore]
        public Member.AccountTypes AccountType
        {
            get { return (Member.AccountTypes)AccountType_Value; }
            set { this.AccountType_Value = (int)value; }
        }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("father_id")]
        public int FatherID { get; set; }

        [JsonProperty("father_name")]
        public string FatherName { get; set; }

        [JsonProperty("father_thumbnail")]
        public string FatherThumbnail { get; set; }

        [JsonProperty("mother_id")]
        public int MotherID { get; set; }

        [JsonProperty("mother_name")]
        public string MotherName { get; set; }

        [JsonProperty("mother_thumbnail")]
        public string MotherThumbnail { get; set; }

        [JsonProperty("mating_at")]
        public long Matingday { get; set; }

        [JsonIgnore]
        public string Matingday_Formatted
        {
            get
            {
                // This does not check ShowMatingday itself, so callers decide whether a 0 value
                // gets shown. Litterday_Formatted works the same way.
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Matingday).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        [JsonIgnore]
        public bool ShowMatingday
        {
            get
            {
                // 0 marks "no date", and it is also what a missing mating_at leaves.
                return Matingday != 0;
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

        [JsonIgnore]
        public bool ShowLitterday
        {
            get
            {
                // Same rule as ShowMatingday: a missing or 0 litter_at hides the litter day.
                return Litterday != 0;
            }
        }

        /// <summary>
        /// With NullValueHandling.Ignore, a JSON null is skipped, so these three organization
        /// strings keep their empty default instead of becoming null. Null values are also left out
        /// when writing.
        /// </summary>
        [JsonProperty("pedigree_association", NullValueHandling = NullValueHandling.Ignore)]
        public string Pedigree_Association { get; set; } = "";

        [JsonProperty("breed_um_org", NullValueHandling = NullValueHandling.Ignore)]
        public string Breed_Umbrella_Organization { get; set; } = "";

        [JsonProperty("breed_org", NullValueHandling = NullValueHandling.Ignore)]
        public string Breed_Organization { get; set; } = "";

        [JsonProperty("race")]
        public string Race { get; set; }

        [JsonIgnore]
        public bool ShowRace
        {
            get
            {
                // A null race and an empty race both count as absent.
                return !string.IsNullOrEmpty(Race);
            }
        }

        /// <summary>
        /// Only a string in the db
        /// </summary>
        [JsonProperty("litter_count")]
        public string LitterCount { get; set; }

        [JsonIgnore]
        public bool ShowLitterCount
        {
            get
            {
                // The count is stored as text, so any non-empty value shows, including one that is
                // not a number.
                return !string.IsNullOrEmpty(LitterCount);
            }
        }
    }
}
