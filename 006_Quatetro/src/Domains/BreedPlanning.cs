/*
 * Holds a planned breeding as a JSON-mapped entity. Its contact and address fields, coordinates
 * and the IDs of the breeder, both parent animals and the resulting breed are read from JSON. The
 * matching Member and Animal objects are JsonIgnore, so other code must attach them. Read-only
 * properties build a display address, an address array and a Location2d from the stored fields,
 * and none of these derived values is serialized.
 */
using Echo.Entities;
using Newtonsoft.Json;
using System.Text;

namespace Quatetro.Domains
{
    public class BreedPlanning : EntityFragmentable
    {
        /// <summary>
        /// Name of the breeding
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Address of where the breed takes place
        /// </summary>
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
                // Builds up to three lines: street, then postal code and city joined by a space,
                // then country. A line break goes in only before a part that has something in
                // front of it, and null or empty parts are dropped. Example: Street "S",
                // PostalCode "P", City "C" and an empty Country give "S", a newline, then "P C".
                // With all four empty the result is an empty string.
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
                    // The space is added only when a postal code is already there, so a city on
                    // its own has no leading space.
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
                // Adds each non-empty part in the order street, postal code, city, country and
                // skips empty ones. An index therefore does not map to a fixed field: with no
                // street, index 0 holds the postal code. When every part is empty the result is an
                // empty array, not null.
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
        /// These are plain doubles, so a JSON object without latitude or longitude leaves 0 and
        /// reads as position 0,0.
        /// </summary>
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonIgnore]
        public Location2d Geolocation
        {
            get
            {
                // Builds a new Location2d on every read from the two stored doubles. Changing the
                // returned object does not alter this plan's Latitude or Longitude.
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

        /// <summary>
        /// The breed (litter) this plan leads to.
        /// </summary>
        [JsonProperty("breed_id")]
        public int Breed_ID { get; set; }

        [JsonProperty("breeder_id")]
        public int Breeder_ID { get; set; }

        /// <summary>
        /// Only Breeder_ID comes from JSON. This object is not deserialized and stays null until
        /// code sets it.
        /// </summary>
        [JsonIgnore]
        public Member Breeder { get; set; }

        [JsonProperty("father_id")]
        public int Father_ID { get; set; }

        /// <summary>
        /// Like Breeder, Father and Mother are JsonIgnore and stay null unless code sets them. Only
        /// Father_ID and Mother_ID arrive from JSON.
        /// </summary>
        [JsonIgnore]
        public Animal Father { get; set; }

        [JsonProperty("mother_id")]
        public int Mother_ID { get; set; }

        [JsonIgnore]
        public Animal Mother { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, Json.NET skips a JSON null here, so the empty default
        /// stays in place. It also leaves the field out when writing a null value.
        /// </summary>
        [JsonProperty("breed_um_org", NullValueHandling = NullValueHandling.Ignore)]
        public string Breed_Umbrella_Organization { get; set; } = "";

        [JsonProperty("breed_org", NullValueHandling = NullValueHandling.Ignore)]
        public string Breed_Organization { get; set; } = "";

        [JsonProperty("is_favorite")]
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Description for the public, what this breeding is about
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
