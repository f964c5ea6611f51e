using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quatetro.Domains
{
    /// <summary>
    /// Request body for sending a new message; the names match those of Message.
    /// </summary>
    public class Message_Create
    {
        [JsonProperty("recipient_ids")]
        public List<int> Recipient_IDs { get; set; }

        [JsonProperty("subject")]
        public string Title { get; set; }

        [JsonProperty("body")]
        public string Text { get; set; }
    }
}
