using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// Latest app version published for the platform, as a dotted string such as "2.4.1".
    /// </summary>
    public class AppVersion : EntityBase
    {
        [JsonProperty("version")]
        public string Version { get; set; }
    }
}
