/*
 * Describes an image read from JSON by remote id, source path, creation time and description.
 * Locally set fields record what the image belongs to and its dimension. Each enum property keeps
 * its value in a paired int.
 */
using Echo.Entities;
using Quatetro.Utils;
using Newtonsoft.Json;

namespace Quatetro.Domains
{
    public class Image : EntityBase
    {
        public enum ImageRefTypes
        {
            Unknown = 0,
            Animal = 1,
            Album = 2,
            News = 3,
            SingleAnimal = 4
        }

        [JsonProperty("id")]
        public int Remote_ID { get; set; }

        /// <summary>
        /// ImageRefType_Value and Referrer_ID are JsonIgnore. They stay 0, which is Unknown with no
        /// referrer, until code assigns them.
        /// </summary>
        [JsonIgnore]
        public int ImageRefType_Value { get; set; }

        [JsonIgnore]
        public ImageRefTypes ImageRefType
        {
            get { return (ImageRefTypes)ImageRefType_Value; }
            set { this.ImageRefType_Value = (int)value; }
        }

        [JsonIgnore]
        public int Referrer_ID { get; set; }

        [JsonProperty("src")]
        public string Thumbnail { get; set; }

        [JsonProperty("created_at")]
        public long CreatedAt { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonIgnore]
        public ImageDimension.DIM_Types ImageDim
        {
            get { return (ImageDimension.DIM_Types)ImageDim_Value; }
            set { this.ImageDim_Value = (int)value; }
        }

        [JsonIgnore]
        public int ImageDim_Value { get; set; }
    }
}
