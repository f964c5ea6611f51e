using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    public class MemberResult : EntityBase
    {
        public Member Member { get; set; }

        [JsonIgnore]
        public int Member_ID { get; set; }

        [JsonProperty("id")]
        public int Remote_ID { get; set; }
    }
}
