using System.Collections.Generic;
using Newtonsoft.Json;

namespace Echo.Entities
{
    /// <summary>
    /// Collection response containing the paging information and the items.
    /// </summary>
    public class EntityMeta<T_Meta, T_Item>
        where T_Meta : Meta
    {
        /// <summary>
        /// Paging information deserialized from the "meta" field of the response.
        /// </summary>
        [JsonProperty("meta")]
        public T_Meta MetaData { get; set; }

        /// <summary>
        /// Records of the page, read from the "items" field.
        /// </summary>
        [JsonProperty("items")]
        public List<T_Item> Items { get; set; }
    }
}
