/*
 * Maps the server's JSON error envelope, read by the auth calls, onto an error flag, a numeric
 * code and a message.
 */
using Newtonsoft.Json;

namespace Enigma.Services.Auth
{
    public class AuthError
    {
        [JsonProperty("error")]
        public bool IsError { get; set; }

        [JsonProperty("errorno")]
        public int Code { get; set; }

        [JsonProperty("errormsg")]
        public string Message { get; set; }
    }
}
