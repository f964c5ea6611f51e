/*
 * A deserialized notice pairing a BirthdayCreator with two Unix timestamps, each also exposed as a
 * local day.month.year string.
 */
using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;
using System.Globalization;

namespace Quatetro.Domains
{
    /// <summary>
    /// Birthday notice of a contact: who has the birthday, and when.
    /// </summary>
    public class Birthday : EntityBase
    {
        /// <summary>
        /// A nested JSON object; it stays null when the response has no creator.
        /// </summary>
        [JsonProperty("creator")]
        public BirthdayCreator Creator { get; set; }

        [JsonProperty("created_at")]
        public long Create_Date { get; set; }

        [JsonIgnore]
        public string Create_Date_Formatted
        {
            get
            {
                // Fixed pattern with the invariant culture: two-digit day and month and a
                // four-digit year, dot separated, whatever the device culture.
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Create_Date).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        [JsonProperty("birthday_at")]
        public long Birthday_Date { get; set; }

        [JsonIgnore]
        public string Birthday_Date_Formatted
        {
            // Unlike Animal.Birthday_Formatted, a value of 0 is not turned into "-" and is
            // formatted as a real date.
            get
            {
                // Shown as day.month.year, like Member.Birthday_Formatted.
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Birthday_Date).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }
    }
}
