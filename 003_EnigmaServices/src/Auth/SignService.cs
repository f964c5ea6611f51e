/*
 * Builds OAuth 1.0a HMAC-SHA1 signatures from the values stored in Settings. The request overload
 * copies the request's parameters and signs them with the dictionary overload. For Resource it
 * then writes only the oauth_ fields into an Authorization header; for any other type it replaces
 * the request's parameters with the whole signed set. The dictionary overload adds the oauth
 * fields, builds the base string from the verb, the URL path and the sorted parameters, and signs
 * it with the consumer and token secrets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Echo.Services.Network;
using Enigma.Helpers;

namespace Enigma.Services.Auth
{
    public interface ISignService
    {
        void Sign(CoreJsonRestRequest Request, SigningType Signing_Type);
        Dictionary<string, object> Sign(Uri Url, string Verb, Dictionary<string, object> Parameters, SigningType Signing_Type);
    }

    /// <summary>
    /// OAuth 1.0a signing with HMAC-SHA1 over the consumer secret and token secret. Auth steps get
    /// the fields as request parameters; resource calls get an Authorization header, so their JSON
    /// body stays as it is.
    /// </summary>
    public class SignService : ISignService
    {
        public void Sign(CoreJsonRestRequest Request, SigningType Signing_Type)
        {
            var parameters = Request.Request_Parameters?.ToDictionary(p => p.Key, p => (object)p.Value) ?? new Dictionary<string, object>();
            // Signs against the Uri the request holds at this moment, so any query it carries is
            // part of the signature.
            var signed = Sign(Request.Uri, Request.Verb, parameters, Signing_Type);

            if (Signing_Type == SigningType.Resource)
            {
                Request.Headers["Authorization"] = "OAuth " + string.Join(", ", signed.Where(p => p.Key.StartsWith("oauth_"))
                    .Select(p => Encode(p.Key) + "=\"" + Encode(p.Value.ToString()) + "\""));
                return;
            }
            // For a CoreJsonRestRequest, a later UpdateContentType sends these fields
            // form-encoded, or in the query for a GET.
            Request.Request_Parameters = signed.ToDictionary(p => p.Key, p => (dynamic)p.Value);
        }

        public Dictionary<string, object> Sign(Uri Url, string Verb, Dictionary<string, object> Parameters, SigningType Signing_Type)
        {
            var result = new Dictionary<string, object>(Parameters)
            {
                ["oauth_consumer_key"] = Settings.ConsumerKey,
                ["oauth_nonce"] = Guid.NewGuid().ToString("N"),
                ["oauth_timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(),
                ["oauth_signature_method"] = "HMAC-SHA1",
                ["oauth_version"] = "1.0",
            };
            var tokenSecret = "";
            // The Request type, and a missing token, leave the token secret empty. For example,
            // consumer secret "abc" gives the key "abc&".
            if (Signing_Type != SigningType.Request && !string.IsNullOrEmpty(Settings.Token))
            {
                result["oauth_token"] = Settings.Token;
                tokenSecret = Settings.TokenSecret;
            }

            // Query pairs are decoded here and encoded again below. They count in the signature
            // but are not returned in the result.
            var query = Url.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2)).Select(p => (WebUtility.UrlDecode(p[0]), p.Length > 1 ? WebUtility.UrlDecode(p[1]) : ""));
            var normalized = string.Join("&", result.Select(p => (p.Key, p.Value.ToString())).Concat(query)
                .Select(p => Encode(p.Item1) + "=" + Encode(p.Item2)).OrderBy(p => p, StringComparer.Ordinal));
            // GetLeftPart drops the query and fragment, since their pairs are already in the
            // normalized string.
            var baseString = Verb.ToUpperInvariant() + "&" + Encode(Url.GetLeftPart(UriPartial.Path)) + "&" + Encode(normalized);
            var key = Encode(Settings.ConsumerSecret ?? "") + "&" + Encode(tokenSecret ?? "");

            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
                result["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(baseString)));
            return result;
        }

        private static string Encode(string value) => Uri.EscapeDataString(value ?? "");
    }
}
