/*
 * Request body for visit tracking: a "views" array in which each entry has a "ref_id" and a
 * numeric "type".
 */
using System;
using System.Collections.Generic;
using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Services.Network.Insights
{
    public class InsightsObject : Echo.Entities.EntityBase
    {
        [JsonProperty("views")]
        public List<InsightsTrackingObject> Views { get; set; }


        #region InsightsTrackingObject

        /// <summary>
        /// These numbers are what gets serialized, so changing them changes what the server
        /// receives.
        /// </summary>
        public enum ProfileType
        {
            UserProfile = 1,
			BreedProfile = 2,
			BreedPlanningProfile = 5,
			AnimalProfile = 3,
			AlbumProfile = 4,
			ResultsProfile = 6
        }

        public class InsightsTrackingObject
        {
            [JsonProperty("ref_id")]
            public int ID { get; set; }


            [JsonProperty("type")]
            public int Type_Value { get; set; }


            [JsonIgnore]
            public ProfileType Type
            {
                // Any stored integer casts back, even one with no named member.
                get { return (ProfileType)Type_Value; }
                set { Type_Value = (int)value; }
            }
        }
        #endregion
    }

}
