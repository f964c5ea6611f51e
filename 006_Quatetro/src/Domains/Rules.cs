using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    /// <summary>
    /// One rule book (PDF) as listed by the rules service, which keys the entries by discipline
    /// ("ipo", "agility", "mondioring", "obedience").
    /// </summary>
    public class Rules : EntityBase
    {
        /// <summary>
        /// Revision date as "year-month-day", e.g. "2019-1-15"; it also names the downloaded file.
        /// </summary>
        [JsonProperty("rev")]
        public string Rev { get; set; }

        /// <summary>
        /// Address of the PDF file.
        /// </summary>
        [JsonProperty("uri")]
        public string Uri { get; set; }

        [JsonProperty("pic")]
        public string Pic { get; set; }

        [JsonProperty("description_pic")]
        public string DescriptionPic { get; set; }
    }
}
