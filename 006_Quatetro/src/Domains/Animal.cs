using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Quatetro.Domains
{
    /// <summary>
    /// Animal profile with pedigree, show and health data, the parents' ids, and locally loaded
    /// owners, breeders, breeds, images and videos.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class Animal : EntityFragmentable
    {
        /// <summary>
        /// Unknown is 0, so a missing "gender_type" reads as unknown.
        /// </summary>
        public enum GenderTypes
        {
            Unknown = 0,
            Male = 1,
            Female = 2
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("gender_type")]
        public int GenderType_Value { get; set; }

        [JsonIgnore]
        public GenderTypes GenderType
        {
            get { return (GenderTypes)GenderType_Value; }
            set { this.GenderType_Value = (int)value; }
        }

        [JsonProperty("birthday_at")]
        public long Birthday { get; set; }

        /// <summary>
        /// Shown as day.month.year; "-" when no birthday is known (0).
        /// </summary>
        [JsonIgnore]
        public string Birthday_Formatted
        {
            get
            {
                if (Birthday == 0)
                {
                    return "-";
                }

                return DateTimeExtensionMethods.FromUnixTimeToLocal(Birthday).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// 0 while the animal is alive.
        /// </summary>
        [JsonProperty("deathday_at")]
        public long Deathday { get; set; }

        [JsonIgnore]
        public string Deathday_Formatted
        {
            get
            {
                if (Deathday == 0)
                {
                    return "-";
                }

                return DateTimeExtensionMethods.FromUnixTimeToLocal(Deathday).ToString("dd'.'MM'.'yyyy", CultureInfo.InvariantCulture);
            }
        }

        [JsonProperty("chip_number")]
        public string Chip_Number { get; set; }

        [JsonProperty("pedigree_number")]
        public string Pedigree_Number { get; set; }

        [JsonProperty("pedigree_number_2")]
        public string Pedigree_Number_2 { get; set; }

        [JsonProperty("pedigree_association")]
        public string Pedigree_Association { get; set; }

        [JsonProperty("pedigree_association_id")]
        public int Pedigree_Association_Id { get; set; }

        /// <summary>
        /// Umbrella association; when both ids are equal, only the umbrella is shown.
        /// </summary>
        [JsonProperty("pedigree_um_association")]
        public string Pedigree_Umbrella_Association { get; set; }

        [JsonProperty("pedigree_um_association_id")]
        public int Pedigree_Umbrella_Association_Id { get; set; }

        [JsonProperty("breed_org", NullValueHandling = NullValueHandling.Ignore)]
        public string Breed_Organization { get; set; } = "";

        [JsonProperty("breed_um_org", NullValueHandling = NullValueHandling.Ignore)]
        public string Breed_Umbrella_Organization { get; set; } = "";

        /// <summary>
        /// Best result as text, e.g. a title or placing.
        /// </summary>
        [JsonProperty("result")]
        public string Result { get; set; }

        [JsonProperty("show_score")]
        public string Show_Score { get; set; }

        [JsonProperty("working_certificate")]
        public string Working_Certificate { get; set; }

        [JsonProperty("health_results")]
        public string Health_Results { get; set; }

        /// <summary>
        /// Height in centimetres; 0 when unknown.
        /// </summary>
        [JsonProperty("height")]
        public double Height { get; set; }

        /// <summary>
        /// Weight in kilograms; 0 when unknown.
        /// </summary>
        [JsonProperty("weight")]
        public double Weight { get; set; }

        [JsonProperty("has_results")]
        public bool HasResults { get; set; }

        [JsonProperty("is_favorite")]
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Total number of images; kept in step with the paging total once images are loaded.
        /// </summary>
        [JsonProperty("image_count")]
        public int ImageCount { get; set; }

        /// <summary>
        /// 0 when the parent is unknown. Father and Mother are filled locally.
        /// </summary>
        [JsonProperty("father_id")]
        public int Father_ID { get; set; }

        [JsonIgnore]
        public Animal Father { get; set; }

        [JsonProperty("mother_id")]
        public int Mother_ID { get; set; }

        [JsonIgnore]
        public Animal Mother { get; set; }

        /// <summary>
        /// These lists come from their own endpoints and are filled locally. The All*Loaded flags
        /// show whether a list is complete.
        /// </summary>
        [JsonIgnore]
        public List<Member> Owners { get; set; }

        [JsonIgnore]
        public bool AllOwnersLoaded { get; set; }

        [JsonIgnore]
        public List<Member> Breeders { get; set; }

        [JsonIgnore]
        public bool AllBreedersLoaded { get; set; }

        [JsonIgnore]
        public List<Breed> Breeds { get; set; }

        [JsonIgnore]
        public List<Image> Images { get; set; }

        [JsonIgnore]
        public bool AllImagesLoaded { get; set; }

        [JsonIgnore]
        public List<Video> Videos { get; set; }

        [JsonIgnore]
        public bool AllVideosLoaded { get; set; }

        [JsonIgnore]
        public List<Result> Results { get; set; }
    }
}
