using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// Paging information of a mailbox page, plus the number of unread messages in that mailbox.
    /// </summary>
    public class Message_Meta : Meta
    {
        [JsonProperty("unread")]
        public int Unread { get; set; }
    }
}
