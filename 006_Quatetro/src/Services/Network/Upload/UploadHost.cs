/*
 * JSON entity describing an upload host: its uri and an ident string.
 */
using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Services.Network.Upload
{
    public class UploadHost : EntityBase
    {
        [JsonProperty("uri")]
        public string Uri { get; set; }
        [JsonProperty("ident")]
        public string Ident { get; set; }
    }
}
