using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// The member whose birthday is announced, reduced to what a contact entry shows.
    /// </summary>
    public class BirthdayCreator : EntityBase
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
