/*
 * Models a member profile read from JSON. Role, gender and relationship arrive as ints and are
 * exposed through enum properties that cast in both directions. Timestamps are stored as longs and
 * get display strings through FromUnixTimeToLocal. The address parts feed two derived views: a
 * multi-line display string and an array of the non-empty parts. Animals, animal IDs, albums and
 * their loaded flags are JsonIgnore and filled elsewhere, while results come from JSON.
 */
using Echo.Entities;
using Quatetro.Services;
using Quatetro.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Quatetro.Domains
{
    [DebuggerDisplay("{Name}")]
    public class Member : EntityFragmentable
    {
        /// <summary>
        /// The values are spaced out, not counted from 0. Since 0 is not a member, a missing role
        /// casts to an unnamed value that matches no case.
        /// </summary>
        public enum AccountTypes
        {
            Guest = 100,
            Not_Activated = 150,
            Classic = 200,
            Premium = 300,
            Moderator = 400,
            Inhouse_Moderator = 450,
            Hidden_Inhouse_Moderator = 460,
            Admin = 500,
            Paytool = 600
        }

        /// <summary>
        /// Sent as a number in "gender_type"; unknown is 0, so a missing field reads as unknown.
        /// </summary>
        public enum GenderTypes
        {
            unknown = 0,
            male = 1,
            female = 2
        }

        public enum RelationshipTypes
        {
            Open = 0,
            /// <summary>
            /// NotConnected is an alias with the same value 0 as Open. The two compare equal, and a
            /// switch can list only one of them as a case label.
            /// </summary>
            NotConnected = Open,
            RequestSent = 1,
            RequestReceived = 2,
            Denied = 3,
            Accepted = 4,
            Canceled = 5
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("has_results")]
        public bool HasResults { get; set; }

        [JsonProperty("role")]
        public int AccountType_Value { get; set; }

        [JsonIgnore]
        public AccountTypes AccountType
        {
            // Any int casts without error, so an unlisted role number passes through as an unnamed
            // enum value.
            get { return (AccountTypes)AccountType_Value; }
            set { this.AccountType_Value = (int)value; }
        }

        /// <summary>
        /// Street
        /// </summary>
        [JsonProperty("street")]
        public string Street { get; set; }

        /// <summary>
        /// Postalcode (number) of location (remote)
        /// </summary>
        [JsonProperty("zipcode")]
        public string PostalCode { get; set; }

        /// <summary>
        /// City
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// Country
        /// </summary>
        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// Only for show
        /// </summary>
        [JsonIgnore]
        public string Address_Formatted
        {
            get
            {
                // Street goes on the first line, postal code and city joined by a space on the
                // next, then country, with empty parts dropped. Example: PostalCode "P" and City
                // "C" with Street and Country empty give just "P C", with no line break.
                StringBuilder address = new StringBuilder();

                if (!string.IsNullOrEmpty(Street))
                {
                    address.Append(Street);
                }

                string number_and_city = "";

                if (!string.IsNullOrEmpty(PostalCode))
                {
                    number_and_city = PostalCode;
                }

                if (!string.IsNullOrEmpty(City))
                {
                    if (!string.IsNullOrEmpty(number_and_city))
                    {
                        number_and_city = $"{number_and_city} ";
                    }

                    number_and_city = $"{number_and_city}{City}";
                }

                if (!string.IsNullOrEmpty(number_and_city))
                {
                    if (address.Length > 0)
                    {
                        address.Append(System.Environment.NewLine);
                    }

                    address.Append(number_and_city);
                }

                if (!string.IsNullOrEmpty(Country))
                {
                    if (address.Length > 0)
                    {
                        address.Append(System.Environment.NewLine);
                    }

                    address.Append(Country);
                }

                return address.ToString();
            }
        }

        /// <summary>
        /// Only for backend functionallity
        /// </summary>
        [JsonIgnore]
        public string[] Address_AsArray
        {
            get
            {
                // Holds only the non-empty parts, in the order street, postal code, city, country.
                // Positions shift when a part is missing, and the array is empty, not null, when
                // every part is empty.
                System.Collections.Generic.List<string> address = new System.Collections.Generic.List<string>();

                if (!string.IsNullOrEmpty(Street))
                {
                    address.Add(Street);
                }

                if (!string.IsNullOrEmpty(PostalCode))
                {
                    address.Add(PostalCode);
                }

                if (!string.IsNullOrEmpty(City))
                {
                    address.Add(City);
                }

                if (!string.IsNullOrEmpty(Country))
                {
                    address.Add(Country);
                }

                return address.ToArray();
            }
        }

        /// <summary>
        /// Phone number
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Mobile Phone number
        /// </summary>
        [JsonProperty("mobile_phone")]
        public string MobilePhone { get; set; }

        /// <summary>
        /// E-mail address
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// Homepage of kennel/breed
        /// </summary>
        [JsonProperty("homepage")]
        public string Homepage { get; set; }

        /// <summary>
        /// Date of register
        /// </summary>
        [JsonProperty("created_at")]
        public long Register_Date { get; set; }

        /// <summary>
        /// Date of register in formatted manner
        /// </summary>
        [JsonIgnore]
        public string Register_Date_Formatted
        {
            get
            {
                // A missing created_at leaves 0. That value is still passed to the conversion and
                // formatted rather than hidden.
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Register_Date).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        [JsonProperty("gender_type")]
        public int GenderType_Value { get; set; }

        [JsonIgnore]
        public GenderTypes GenderType
        {
            get
            {
                return (GenderTypes)GenderType_Value;
            }
            set
            {
                GenderType_Value = (int)value;
            }
        }

        /// <summary>
        /// Birthday date of memebr
        /// </summary>
        [JsonProperty("birthday_at")]
        public long Birthday { get; set; }

        [JsonIgnore]
        public string Birthday_Formatted
        {
            get
            {
                // Returns the placeholder "---" whenever
                // RoleHelper.CheckRole(AccountTypes.Premium, false) is false, so the real date is
                // formatted only when that check passes. The check runs again on every read, so
                // the result can differ between reads.
                if (!RoleHelper.CheckRole(AccountTypes.Premium, false))
                {
                    return "---";
                }

                return DateTimeExtensionMethods.FromUnixTimeToLocal(Birthday).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Breed/Kennel
        /// </summary>
        [JsonProperty("breed")]
        public string Breed { get; set; }

        /// <summary>
        /// Homepage of breed
        /// </summary>
        [JsonProperty("breed_homepage")]
        public string KennelHomepage { get; set; }

        /// <summary>
        /// Race experience
        /// </summary>
        [JsonProperty("race_experience")]
        public string RaceExperience { get; set; }

        /// <summary>
        /// Club name
        /// </summary>
        [JsonProperty("club")]
        public string Club { get; set; }

        /// <summary>
        /// Association name (Federation)
        /// </summary>
        [JsonProperty("federation")]
        public string Association { get; set; }

        /// <summary>
        /// Quote
        /// </summary>
        [JsonProperty("quote")]
        public string Quote { get; set; }

        /// <summary>
        /// Type of job
        /// </summary>
        [JsonProperty("job")]
        public string TypeOfJob { get; set; }

        [JsonProperty("company")]
        public string Company { get; set; }

        /// <summary>
        /// Name of line of employment
        /// </summary>
        [JsonProperty("industry")]
        public string Industry { get; set; }

        /// <summary>
        /// Name of position
        /// </summary>
        [JsonProperty("position")]
        public string Position { get; set; }

        [JsonProperty("relationship")]
        public int Relationship_Value { get; set; }

        [JsonIgnore]
        public RelationshipTypes Relationship
        {
            get
            {
                return (RelationshipTypes)Relationship_Value;
            }
            set
            {
                Relationship_Value = (int)value;
            }
        }

        [JsonIgnore]
        public bool InContact
        {
            get
            {
                // Only Accepted counts as in contact. Open, sent, received, denied and canceled
                // requests all give false.
                return this.Relationship == RelationshipTypes.Accepted;
            }
        }

        /// <summary>
        /// Animals, Animal_IDs, Albums and the two loaded flags are JsonIgnore. The lists stay null
        /// and the flags false until other code fills them.
        /// </summary>
        [JsonIgnore]
        public List<Animal> Animals { get; set; }

        [JsonIgnore]
        public List<int> Animal_IDs { get; set; }

        [JsonIgnore]
        public bool AllAnimalsLoaded { get; set; }

        [JsonIgnore]
        public List<Album> Albums { get; set; }

        [JsonIgnore]
        public bool AllAlbumsLoaded { get; set; }

        /// <summary>
        /// This is the only list on the member read from JSON. It is null when the field is absent
        /// or null.
        /// </summary>
        [JsonProperty("results")]
        public List<MemberResult> Results { get; set; }
    }
}
