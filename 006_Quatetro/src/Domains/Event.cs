/*
 * Holds an event with its name, participant count, class, location, start and finish times, and
 * results. These properties have no JsonProperty attributes, so they serialize under their C#
 * names.
 */
using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;

namespace Quatetro.Domains
{
    public class Event : EntityBase
    {
        public string Name { get; set; }

        public int Participants { get; set; }

        public string Class { get; set; }

        public string Location { get; set; }

        public long StartsAt { get; set; }

        [JsonIgnore]
        public string StartsAt_Formatted
        {
            get
            {
                // Converts the stored long through FromUnixTimeToLocal, then prints a two-digit
                // day, two-digit month and four-digit year separated by literal dots. The
                // invariant culture keeps the output the same on every device culture, and the
                // finish date uses the same steps.
                return DateTimeExtensionMethods.FromUnixTimeToLocal(StartsAt).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        public long FinishesAt { get; set; }

        [JsonIgnore]
        public string FinishesAt_Formatted
        {
            get
            {
                return DateTimeExtensionMethods.FromUnixTimeToLocal(FinishesAt).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        public List<Result> Results { get; set; }
    }
}
