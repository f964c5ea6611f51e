/*
 * Builds the parameter set for each radar endpoint and hands it to WebServiceHandler, which posts
 * it as a form body to the base URL joined with an endpoint path constant. GetAddressFromLatLng is
 * the one GET call and builds a reverse geocoding query instead. Every method rethrows whatever
 * the handler throws, so callers see network and parse failures directly. They get null when the
 * POST handler finds the device offline or gets a non-success status.
 */
using System;
using System.Collections.Generic;
using Quatetro.RadarWebService.ResponseModel;
using System.Threading.Tasks;
using static Quatetro.RadarWebService.WebConstants.WebServiceConstants;

namespace Quatetro.RadarWebService.WebService
{
    public static class WebServiceMethods
    {
        // In This Section 
        //1. SaveDeviceLocation
        //2. GetRadarMembers
        //3. GetAddressFromLatLng
        //4. RequestRadarDeactivate

        // SaveDeviceLocation
        public static async Task<CommonResponseModel> SaveDeviceLocation(string WebService_URL,string userid,string deviceid,string devicetype,string latitude,string longitude)
        {
            // All five values are always sent, including coordinates of zero or empty text, unlike
            // the filtered coordinates in the member calls.
            try
            {
                Dictionary<string, object> Params = new Dictionary<string, object>();
              
                Params.Add(WebConstants.WebServiceConstants.USER_ID_PARAM_KEY_NAME, userid);
                Params.Add(WebConstants.WebServiceConstants.DEVICE_TYPE_PARAM_KEY_NAME, devicetype);
                Params.Add(WebConstants.WebServiceConstants.DEVICE_ID_PARAM_KEY_NAME, deviceid);
                Params.Add(WebConstants.WebServiceConstants.LATITUDE_PARAM_KEY_NAME, latitude);
                Params.Add(WebConstants.WebServiceConstants.LONGITUDE_PARAM_KEY_NAME, longitude);

                // SAVE_LOCATION_API_URL comes through the static import, the same constant class
                // the other lines name in full.
                return await WebServiceHandler<CommonResponseModel>.GetWebserviceResult(WebService_URL + SAVE_LOCATION_API_URL, Params);
            }
            catch (Exception e)
            {
                throw e;
            }
           
        }

        // GetRadarMembers
        public static async Task<CommonResponseModel> GetRadarMembers(string WebService_URL, string userId,string deviceType, string deviceId, string lat, string lng,string isFirst,string locale, string radius="", string gender = "", string agerange = "")
        {
            try
            {
                Dictionary<string, object> Params = new Dictionary<string, object>();
                Params.Add(WebConstants.WebServiceConstants.USER_ID_PARAM_KEY_NAME, userId);
                Params.Add(WebConstants.WebServiceConstants.DEVICE_TYPE_PARAM_KEY_NAME, deviceType);
                Params.Add(WebConstants.WebServiceConstants.DEVICE_ID_PARAM_KEY_NAME, deviceId);
                Params.Add(WebConstants.WebServiceConstants.FIRST_REQUEST_KEY_NAME, isFirst);
                Params.Add(WebConstants.WebServiceConstants.LOCALE_REQUEST_KEY_NAME, locale);
                // Radius, gender and age range are added only when non-empty, so an empty default
                // leaves the key out of the body entirely rather than sending an empty value.
                if (!string.IsNullOrEmpty(radius))
                {
                    Params.Add(WebConstants.WebServiceConstants.GEOFENCE_RADIUS_PARAM_KEY_NAME, radius);
                }
                if(!string.IsNullOrEmpty(gender))
                {
                    Params.Add(WebConstants.WebServiceConstants.GENDER_PARAM_KEY_NAME, gender);
                }
                if(!string.IsNullOrEmpty(agerange))
                {
                    Params.Add(WebConstants.WebServiceConstants.AGE_RANGE_PARAM_KEY_NAME, agerange);
                }
                // Coordinates are left out only when both are empty, both are "0.0" or both are
                // "0", and the comparisons are on exact text. Lat "12.5" with lng "0.0", or lat
                // "0" with lng "0.0", passes all three tests and sends both keys. One null and one
                // set value also sends both, with the null one written as an empty value.
                if(!string.IsNullOrEmpty(lat) || !string.IsNullOrEmpty(lng))
                {
                    if(lat!="0.0" || lng != "0.0")
                    {
                        if(lat!="0" || lng != "0")
                        {
                            Params.Add(WebConstants.WebServiceConstants.LATITUDE_PARAM_KEY_NAME, lat);
                            Params.Add(WebConstants.WebServiceConstants.LONGITUDE_PARAM_KEY_NAME, lng);
                        }
                    }
                }
                

                return await WebServiceHandler<CommonResponseModel>.GetWebserviceResult(WebService_URL + WebConstants.WebServiceConstants.RADAR_MEMBERS_API_URL, Params);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        // Post Request GetRadarMemberList

        public static async Task<CommonResponseModel> GetRadarMemberList(string WebService_URL, string userId, string deviceType, string deviceId, string lat, string lng,
            int offset,string locale, string gender = "", string agerange = "")
        {
            try
            {
                // Paged variant: an int offset replaces the first-request flag and the radius, and
                // it goes into the body as its ToString text.
                Dictionary<string, object> Params = new Dictionary<string, object>();
                Params.Add(WebConstants.WebServiceConstants.USER_ID_PARAM_KEY_NAME, userId);
                Params.Add(WebConstants.WebServiceConstants.DEVICE_TYPE_PARAM_KEY_NAME, deviceType);
                Params.Add(WebConstants.WebServiceConstants.DEVICE_ID_PARAM_KEY_NAME, deviceId);
                Params.Add(WebConstants.WebServiceConstants.OFFSET_PARAM_KEY_NAME, offset);
                Params.Add(WebConstants.WebServiceConstants.LOCALE_REQUEST_KEY_NAME, locale);
                if (!string.IsNullOrEmpty(gender))
                {
                    Params.Add(WebConstants.WebServiceConstants.GENDER_PARAM_KEY_NAME, gender);
                }
                if (!string.IsNullOrEmpty(agerange))
                {
                    Params.Add(WebConstants.WebServiceConstants.AGE_RANGE_PARAM_KEY_NAME, agerange);
                }
                // Same coordinate filter as in GetRadarMembers.
                if (!string.IsNullOrEmpty(lat) || !string.IsNullOrEmpty(lng))
                {
                    if (lat != "0.0" || lng != "0.0")
                    {
                        if (lat != "0" || lng != "0")
                        {
                            Params.Add(WebConstants.WebServiceConstants.LATITUDE_PARAM_KEY_NAME, lat);
                            Params.Add(WebConstants.WebServiceConstants.LONGITUDE_PARAM_KEY_NAME, lng);
                        }
                    }
                }


                return await WebServiceHandler<CommonResponseModel>.GetWebserviceResult(WebService_URL + WebConstants.WebServiceConstants.RADAR_MEMBER_LIST_API_URL, Params);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        // GetAddressFromLatLng
        public static async Task<ReverseGeoCodeResponseModel> GetAddressFromLatLng(double lat,double lng,string googleMapApiKey)
        {
            try
            {
                
                // The "G" format with the invariant culture always writes a period as decimal
                // separator, so on a device whose culture uses a comma, 12.5 still becomes "12.5"
                // and cannot break the comma-separated latlng pair; very small values such as
                // 0.00001 come out as "1E-05".
                string specifier = "G";
                string latstr = lat.ToString(specifier, System.Globalization.CultureInfo.InvariantCulture);
                string lngstr = lng.ToString(specifier, System.Globalization.CultureInfo.InvariantCulture);

                // Plain concatenation puts "json?latlng=" directly after the constant, so lat 12.5
                // and lng 77.25 give "json?latlng=12.5,77.25&key=" followed by the key as given.
                string Url = WebConstants.WebServiceConstants.GOOGLE_REVERSE_GEOCODE_URL + "json?latlng=" + latstr + "," + lngstr + "&key=" + googleMapApiKey;

                // Uses the GET handler, so a non-success HTTP status throws here rather than
                // returning null.
                return await WebServiceHandler<ReverseGeoCodeResponseModel>.GetWebserviceResultOfGetRequest(Url);

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // RequestRadarDeactivate
        public static async Task<CommonResponseModel> RequestRadarDeactivate(string WebService_URL,string userId)
        {
            try
            {

                // Only the user id is sent, and the reply is the common model like the other POST
                // calls.
                Dictionary<string, object> Params = new Dictionary<string, object>();
                Params.Add(WebConstants.WebServiceConstants.USER_ID_PARAM_KEY_NAME, userId);
                return await WebServiceHandler<CommonResponseModel>.GetWebserviceResult(WebService_URL + WebConstants.WebServiceConstants.DEACTIVATE_RADAR_API_URL, Params);

            }

            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
