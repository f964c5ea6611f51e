/*
 * Holds the creator of a news item read from JSON: remote id, name, thumbnail and a role number.
 * AccountType casts that number to and from Member.AccountTypes.
 */
using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    public class NewsCreator : EntityBase
    {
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
    }
}
