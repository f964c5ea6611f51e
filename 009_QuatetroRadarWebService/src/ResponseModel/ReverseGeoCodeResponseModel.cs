/*
 * Mirrors the reverse geocoding JSON reply: a status plus results, each with its types and address
 * components carrying long and short names. GetAddressFromLatLng deserializes into it.
 */
using System.Collections.Generic;

namespace Quatetro.RadarWebService.ResponseModel
{
  public class ReverseGeoCodeResponseModel
    {
     
        public List<Result> results { get; set; }
        public string status { get; set; }

        public class Result
        {
            public List<string> types { get; set; }
            public List<AddressComponents> address_components { get; set; }

            public class AddressComponents
            {
                public string long_name { get; set; }
                public string short_name { get; set; }
                public List<string> types { get; set; }
            }
        }
    }


}
