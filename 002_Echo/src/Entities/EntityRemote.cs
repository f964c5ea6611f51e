using LiteDB;
using Newtonsoft.Json;

namespace Echo.Entities
{
    /// <summary>
    /// Entity whose identifier is provided by the remote service.
    /// </summary>
    public abstract class EntityRemote : EntityAbstract
    {
        /// <summary>
        /// The JSON "id" doubles as the LiteDB document key, so cached records keep the remote
        /// identifier.
        /// </summary>
        [JsonProperty("id")]
        [BsonId]
        public override int ID { get; set; }
    }
}
