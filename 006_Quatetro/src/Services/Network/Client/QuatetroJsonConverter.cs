using System;
using System.Globalization;
using MvvmCross.Base;
using Newtonsoft.Json;

namespace Quatetro.Services.Network.Client
{
    /// <summary>
    /// JSON converter of the REST client. The domains name their fields with [JsonProperty]; names
    /// are matched without regard to case, enums travel as numbers, and fields the server leaves out
    /// or sends as null keep the defaults of the domain class.
    /// </summary>
    public class QuatetroJsonConverter : IMvxJsonConverter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            // Unknown fields are skipped, so the server may send more than the client reads.
            MissingMemberHandling = MissingMemberHandling.Ignore,
            // A null keeps the property's default, e.g. Animal.Breed_Organization stays "".
            NullValueHandling = NullValueHandling.Ignore,
            // Lists are replaced by what the server sends instead of being appended to.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            // Dates are Unix seconds (long); date-looking strings stay strings.
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Double,
            Culture = CultureInfo.InvariantCulture,
        };

        public string SerializeObject(object toSerialise)
        {
            return JsonConvert.SerializeObject(toSerialise, Formatting.None, Settings);
        }

        public T DeserializeObject<T>(string inputText)
        {
            // An empty body (e.g. 204) gives the default, which the data services treat as "no
            // result" (ResultEmptyException for changes).
            if (string.IsNullOrWhiteSpace(inputText))
                return default(T);

            return JsonConvert.DeserializeObject<T>(inputText, Settings);
        }

        public object DeserializeObject(Type type, string inputText)
        {
            if (string.IsNullOrWhiteSpace(inputText))
                return null;

            return JsonConvert.DeserializeObject(inputText, type, Settings);
        }
    }
}
