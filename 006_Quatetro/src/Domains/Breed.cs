using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;
using System.Globalization;
using System.Text;

namespace Quatetro.Domains
{
    /// <summary>
    /// A litter: kennel contact details and location, the parent animals, and the mating and
    /// litter dates. Breeder, Father and Mother are filled locally from their ids.
    /// </summary>
    public class Breed : EntityFragmentable
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("zipcode")]
        public string PostalCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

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
                // Same layout rules as BreedPlanning.Address_Formatted: up to three lines, empty
                // parts left out, and no leading line break.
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
                // Only non-empty parts are added, so array positions shift whenever a field is
                // missing.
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

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonIgnore]
        public Location2d Geolocation
        {
            get
            {
                // Built on every read, as in BreedPlanning.
                return new Location2d()
                {
                    Latitude = this.Latitude,
                    Longitude = this.Longitude
                };
            }
        }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("mobile_phone")]
        public string MobilePhone { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("homepage")]
        public string Homepage { get; set; }

        [JsonProperty("mating_at")]
        public long Matingday { get; set; }

        [JsonIgnore]
        public string Matingday_Formatted
        {
            get
            {
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Matingday).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        [JsonProperty("litter_at")]
        public long Litterday { get; set; }

        [JsonIgnore]
        public string Litterday_Formatted
        {
            get
            {
                return DateTimeExtensionMethods.FromUnixTimeToLocal(Litterday).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Only a string in the db, as in NewsReferrer.
        /// </summary>
        [JsonProperty("litter_count")]
        public string LitterCount { get; set; }

        [JsonProperty("breeder_id")]
        public int Breeder_ID { get; set; }

        [JsonIgnore]
        public Member Breeder { get; set; }

        [JsonProperty("father_id")]
        public int Father_ID { get; set; }

        [JsonIgnore]
        public Animal Father { get; set; }

        [JsonProperty("mother_id")]
        public int Mother_ID { get; set; }

        [JsonIgnore]
        public Animal Mother { get; set; }

        [JsonProperty("is_favorite")]
        public bool IsFavorite { get; set; }
    }
}
