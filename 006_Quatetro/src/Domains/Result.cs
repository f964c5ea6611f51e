using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// One line of an event's result list: the placing, the dog and its handler, and the points
    /// of the three parts A, B and C with their total.
    /// </summary>
    public class Result : EntityRemote
    {
        [JsonProperty("rank")]
        public int Rank { get; set; }

        [JsonProperty("animal_name")]
        public string AnimalName { get; set; }

        [JsonProperty("user_name")]
        public string UserName { get; set; }

        [JsonProperty("a")]
        public int A { get; set; }

        [JsonProperty("b")]
        public int B { get; set; }

        [JsonProperty("c")]
        public int C { get; set; }

        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("note")]
        public string Note { get; set; }
    }
}
