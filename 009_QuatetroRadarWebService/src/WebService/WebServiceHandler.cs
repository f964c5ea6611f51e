/*
 * Sends HTTP requests and turns the JSON replies into a model of type T through Newtonsoft.
 * GetWebserviceResult posts the parameters as a URL-encoded form body. It quietly yields
 * default(T) when the device is offline or the status is not a success.
 * GetWebserviceResultOfGetRequest throws on a failed status instead. Both paths end in
 * DeserializeResponse, and each call builds its own HttpClient.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;
using Plugin.Connectivity;
using System.Text;

namespace Quatetro.RadarWebService.WebService
{
    public class WebServiceHandler<T>
    {
        /// <summary>
        /// Static fields in a generic class exist once per closed type, so setting
        /// WebServiceHandler&lt;CommonResponseModel&gt;.TimeOut leaves other T unchanged; the value
        /// is in milliseconds and only the POST path reads it.
        /// </summary>
        public static double TimeOut = 30000; // 30 sec timeout

        public static async Task<T> GetWebserviceResult(string Webservice_Url, Dictionary<string, object> Request_Params)
        {
            T ParseResponse = default(T);
            try
            {
                HttpResponseMessage Response = null;
                HttpClient Client = new HttpClient();
                // Replies longer than 256000 bytes fail while the content is buffered and surface
                // as an exception from this method.
                Client.MaxResponseContentBufferSize = 256000;

                TimeSpan timeoutSpan = TimeSpan.FromMilliseconds(TimeOut);
                Client.Timeout = timeoutSpan;

                Uri Uri = new Uri(Webservice_Url);

                // When offline no request is made and the method returns default(T), which is null
                // for the model classes.
                bool isNetworkCheck = CrossConnectivity.Current.IsConnected;

                if (isNetworkCheck)
                {
                    string postData = "";
                    foreach (var item in Request_Params)
                    {
                        // Values go in as their ToString text as they stand, so a null value gives
                        // just "key=" and an int offset of 20 becomes "20".
                        postData += item.Key + "=" + item.Value?.ToString() + "&";
                    }
                    if (postData.Length > 0)
                    {
                        // Drops the trailing ampersand: for keys a=1 and b=2 the loop yields
                        // "a=1&b=2&", which becomes "a=1&b=2", while an empty dictionary stays
                        // empty.
                        postData = postData.Substring(0, postData.Length - 1);
                    }

                    var content = new StringContent(postData, Encoding.UTF8, "application/x-www-form-urlencoded");
                     
                    Response = await Client.PostAsync(Uri, content);
                    var ResponseContent = await Response.Content.ReadAsStringAsync();

                    if (Response.IsSuccessStatusCode)
                    {
                        // Deserialzing the ResponseContent to T Model object
                        ParseResponse = DeserializeResponse(ResponseContent);
                    }
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }

            return ParseResponse;
        }

        public static T DeserializeResponse(string Result)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(Result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static async Task<T> GetWebserviceResultOfGetRequest(string Webservice_Url)
        {
            // Unlike the POST path, this uses the HttpClient default timeout and buffer size, and
            // a failed status raises an exception carrying the status code rather than returning
            // default.
            T ParseResponse;
            try
            {
                HttpClient client = new HttpClient();
                HttpResponseMessage response = await client.GetAsync(Webservice_Url);

                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ParseResponse = DeserializeResponse(responseString);
                }
                else
                {
                    throw (new Exception($"error {response.StatusCode} while making get request"));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            
            return ParseResponse;
        }
    }
}
