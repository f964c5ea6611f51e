using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// Request body that marks a message as read or unread; the name matches Message.IsRead.
    /// </summary>
    public class Message_Update_Read
    {
        [JsonProperty("is_read")]
        public bool Message_Read { get; set; }
    }
}
