/*
 * Shape of the common JSON reply that the radar POST calls in WebServiceMethods deserialize into.
 */
using Newtonsoft.Json.Linq;

namespace Quatetro.RadarWebService.ResponseModel
{
    public class CommonResponseModel
    {
        public string status { get; set; }
        public string msg { get; set; }
        public string Data { get; set; }
        public object members { get; set; }
        public string geofence_radius { get; set; }
    }
}
