using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Quatetro.Domains
{
    /// <summary>
    /// Timeline entry: its type, who caused it, what it refers to and the attached media. Local
    /// special notices use the ids -1 to -4.
    /// </summary>
    [DebuggerDisplay("{ID}: {News_Type}")]
    public class News : EntityRemote
    {
        /// <summary>
        /// Sent as a number in "news_type". SYSTEM_NEWS is 0, so a missing field reads as a system
        /// news item.
        /// </summary>
        public enum NewsTypes
        {
            SYSTEM_NEWS = 0,
            ADD_NEW_ANIMAL = 1,
            ADD_NEW_BREED = 2,
            ADD_NEW_BREED_PLANNING = 3,
            ADD_NEW_ALBUM = 4,
            ADD_ALBUM_TO_BREED = 5,
            ADD_MOVIES_TO_ANIMAL = 6,
            ADD_MOVIES_TO_BREED = 7,
            ADD_NEW_CONTACT = 8,
            ADD_NEW_EVENT = 9,
            ADD_NEW_RESULT = 10,
            ADD_PICS_TO_ALBUM = 11,
            ADD_PICS_TO_ANIMAL = 12,
            ADVICE_NO_ANIMAL_ASSIGNED = 13,
            ADVICE_NO_CONTACTS = 14,
            ADVICE_NO_PREMIUM = 15,
            ADVICE_NO_PROFILE_PIC = 16,
            ANIMAL_SALE = 17,
            BREED_PLANNING_TEASER = 18,
            BREED_TEASER = 19,
            CHANGE_CONTACT_DATA = 20,
            HAS_ADDED_LITTERS = 21,
            HAS_NEW_PROFILPIC = 22,
            LIVESTREAM_TEASER = 23,
            PARTICIPATE_CHAMPIONSHIP = 24,
            PARTICIPATE_EVENT = 25,
            RELEASED_ALBUM_FOR_LINKING = 26,
            REMEMBER_FOR_EVENT = 27,
            WILL_VISIT_EVENT = 28,
            WIN_CHAMPIONSHIP = 29
        }

        [JsonProperty("news_type")]
        public int News_Type_Value { get; set; }

        [JsonIgnore]
        public NewsTypes News_Type
        {
            get { return (NewsTypes)News_Type_Value; }
            set { this.News_Type_Value = (int)value; }
        }

        [JsonIgnore]
        public bool IsSystemNews
        {
            get { return News_Type == NewsTypes.SYSTEM_NEWS; }
        }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("created_at")]
        public long Create_Date { get; set; }

        [JsonIgnore]
        public string Create_Date_Formatted
        {
            get
            {
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Create_Date).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        [JsonProperty("creator")]
        public NewsCreator News_Creator { get; set; }

        /// <summary>
        /// What the entry is about (member, animal, album or litter); most types read only the
        /// first element.
        /// </summary>
        [JsonProperty("referrer")]
        public List<NewsReferrer> News_Referrer { get; set; }

        [JsonProperty("media")]
        public List<NewsMedia> News_Media { get; set; }

        /// <summary>
        /// Filled locally for ADD_NEW_RESULT from the event the first referrer names.
        /// </summary>
        [JsonIgnore]
        public NewsEvent News_Event { get; set; }
    }
}
