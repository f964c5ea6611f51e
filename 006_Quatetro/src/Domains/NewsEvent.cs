/*
 * Holds a news event's name, class, location, start and finish times, and results. The display
 * strings convert the stored long times through FromUnixTimeToLocal and print them as day, month
 * and four-digit year with literal dots, using the invariant culture.
 */
using Quatetro.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;

namespace Quatetro.Domains
{
    public class NewsEvent
    {
        public string Name { get; set; }

        public string Class { get; set; }

        public string Location { get; set; }

        public long StartsAt { get; set; }

        public string StartsAt_Formatted
        {
            get
            {
                return DateTimeExtensionMethods.FromUnixTimeToLocal(StartsAt).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        public long FinishesAt { get; set; }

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
