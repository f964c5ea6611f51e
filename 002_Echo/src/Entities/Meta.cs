using Newtonsoft.Json;

namespace Echo.Entities
{
    /// <summary>
    /// Paging information of a collection response.
    /// </summary>
    public class Meta
    {
        /// <summary>
        /// Bounds and total count of the returned page, read from the "meta" object.
        /// </summary>
        [JsonProperty("from")]
        public int From { get; set; }

        [JsonProperty("to")]
        public int To { get; set; }

        [JsonProperty("total")]
        public int Total { get; set; }
    }
}
