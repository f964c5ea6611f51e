/*
 * Plain data classes shaped like the JSON of Google geocoding and place autocomplete responses,
 * for Json.NET to fill. Property names are the JSON keys written in lower snake case, so they bind
 * without attributes; respelling one stops it binding. GeoCodeJSONClass holds a list of Result,
 * each with address parts and a Geometry, while GoogleMapPlaceClass holds a list of Prediction.
 */
using System.Collections.Generic;
using MvvmCross;
using Newtonsoft.Json;

namespace Quatetro.Droid.Utils
{
    public class AddressComponent
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public List<string> types { get; set; }
    }

    public class Northeast
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Southwest
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Bounds
    {
        public Northeast northeast { get; set; }
        public Southwest southwest { get; set; }
    }

    /// <summary>
    /// Shares its simple name with Android.Locations.Location, so code in this namespace that means
    /// the Android type must spell out the full name, as GpsLocator does.
    /// </summary>
    public class Location
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    /// <summary>
    /// Same shape as Northeast; the viewport uses its own pair of types.
    /// </summary>
    public class Northeast2
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Southwest2
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Viewport
    {
        public Northeast2 northeast { get; set; }
        public Southwest2 southwest { get; set; }
    }

    public class Geometry
    {
        public Bounds bounds { get; set; }
        public Location location { get; set; }
        public string location_type { get; set; }
        public Viewport viewport { get; set; }
    }

    public class Result
    {
        public List<AddressComponent> address_components { get; set; }
        public string formatted_address { get; set; }
        public Geometry geometry { get; set; }
        public string place_id { get; set; }
        public List<string> types { get; set; }
    }

    public class GeoCodeJSONClass
    {
        public List<Result> results { get; set; }
        public string status { get; set; }
    }

    public class Prediction
    {
        public string description { get; set; }
        public string id { get; set; }
        public List<MatchedSubstring> matched_substrings { get; set; }
        public string place_id { get; set; }
        public string reference { get; set; }
        public List<Term> terms { get; set; }
        public List<string> types { get; set; }
    }

    public class GoogleMapPlaceClass
    {
        public List<Prediction> predictions { get; set; }
        public string status { get; set; }
    }

    public class MatchedSubstring
    {
        /// <summary>
        /// Character span within the prediction's description that matched the input.
        /// </summary>
        public int length { get; set; }
        public int offset { get; set; }
    }

    public class Term
    {
        /// <summary>
        /// Start of this term's text within the description.
        /// </summary>
        public int offset { get; set; }
        public string value { get; set; }
    }


}
