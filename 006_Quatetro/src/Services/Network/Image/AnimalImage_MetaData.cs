/*
 * Extends paging Meta with a lock flag read from the is_locked JSON field.
 */
using System;
using Echo.Entities;
using Newtonsoft.Json;

namespace Quatetro.Services.Network.Image
{
    public class AnimalImage_MetaData : Meta
    {
        [JsonProperty("is_locked")]
        public Boolean IsLocked { get; set; }
    }
}
