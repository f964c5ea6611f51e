using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// One search hit, an animal or a member; ID is the id of the animal or member found.
    /// </summary>
    public class Search : EntityRemote
    {
        public enum SearchItemType
        {
            /// <summary>
            /// Animal is 0, so a missing "type" reads as an animal.
            /// </summary>
            Animal = 0,
            Member = 1
        }

        [JsonProperty("type")]
        public int Type_Value { get; set; }

        [JsonIgnore]
        public SearchItemType Type
        {
            get { return (SearchItemType)Type_Value; }
            set { this.Type_Value = (int)value; }
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// Role of a member hit; 0 for an animal.
        /// </summary>
        [JsonProperty("role")]
        public int AccountType_Value { get; set; }

        [JsonIgnore]
        public Member.AccountTypes AccountType
        {
            get { return (Member.AccountTypes)AccountType_Value; }
            set { this.AccountType_Value = (int)value; }
        }
    }
}
