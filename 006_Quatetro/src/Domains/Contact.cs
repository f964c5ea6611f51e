/*
 * Maps a contact entry from JSON, with name, thumbnail, role number and change number. Typed enum
 * properties wrap each raw int by casting in both directions.
 */
using Echo.Entities;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Quatetro.Domains
{
    [DebuggerDisplay("{ContactType}, {Name}")]
    public class Contact : EntityRemote
    {
        /// <summary>
        /// JsonIgnore, so this is never read from JSON. It stays 0, which is Unknown, until code
        /// sets ContactType.
        /// </summary>
        [JsonIgnore]
        public int ContactType_Value { get; set; }
        [JsonIgnore]
        public ContactTypes ContactType
        {
            get { return (ContactTypes)ContactType_Value; }
            set { this.ContactType_Value = (int)value; }
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        /// <summary>
        /// The role number is cast to Member.AccountTypes, whose members start at 100. A missing
        /// role therefore reads as 0, which matches no named member.
        /// </summary>
        [JsonProperty("role")]
        public int AccountType_Value { get; set; }

        [JsonIgnore]
        public Member.AccountTypes AccountType
        {
            get { return (Member.AccountTypes)AccountType_Value; }
            set { this.AccountType_Value = (int)value; }
        }

        /// <summary>
        /// 0 means Added and 1 means Deleted, so a missing field reads as Added.
        /// </summary>
        [JsonProperty("change")]
        public int ChangeType_Value { get; set; }
        [JsonIgnore]
        public ChangeTypes ChangeType
        {
            get { return (ChangeTypes)ChangeType_Value; }
            set { this.ChangeType_Value = (int)value; }
        }

        public enum ContactTypes
        {
            Unknown = 0,
            ContactRequest = 1,
            NormalContact = 2,
            ContactSuggestion = 3,
            Birthday = 4,
        }

        public enum ChangeTypes
        {
            Added = 0,
            Deleted = 1,
        }
    }
}
