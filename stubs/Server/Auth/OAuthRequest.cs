// Stand-in for the app's backend (which can't be had): reads request fields from the Authorization: OAuth header, the form or the query, and maps an access token to the current user.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Server
{
    public static class OAuthRequest
    {
        public const string ConsumerKey = "oauth_consumer_key";
        public const string Token = "oauth_token";
        public const string Nonce = "oauth_nonce";
        public const string Timestamp = "oauth_timestamp";
        public const string SignatureMethod = "oauth_signature_method";
        public const string Version = "oauth_version";
        public const string Signature = "oauth_signature";

        private const string FieldsKey = "Server.OAuthRequest.Fields";
        private const string UserKey = "Server.OAuthRequest.User";
        private static readonly Regex HeaderPair = new Regex("([\\w.\\-]+)\\s*=\\s*(?:\"([^\"]*)\"|([^,\\s]*))");

        // All fields of the request, case-insensitive by name. Per name the first non-empty wins in this order:
        // Authorization: OAuth header, form body (x-www-form-urlencoded or multipart), query string. Read once, then cached.
        public static async Task<IReadOnlyDictionary<string, string>> FieldsAsync(this HttpRequest request)
        {
            if (request.HttpContext.Items.TryGetValue(FieldsKey, out var cached)) return (IReadOnlyDictionary<string, string>)cached;
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            void Add(string k, string v) { if (!string.IsNullOrEmpty(v) && !fields.ContainsKey(k)) fields[k] = v; }

            string auth = request.Headers.Authorization;
            if (auth != null && auth.TrimStart().StartsWith("OAuth", StringComparison.OrdinalIgnoreCase))
                foreach (Match m in HeaderPair.Matches(auth.TrimStart().Substring(5)))
                    Add(m.Groups[1].Value, Uri.UnescapeDataString(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value));
            if (request.HasFormContentType)
            {
                try { foreach (var p in await request.ReadFormAsync()) Add(p.Key, p.Value.ToString()); }
                catch (Exception) { /* a broken body just has no fields */ }
            }
            foreach (var p in request.Query) Add(p.Key, p.Value.ToString());

            request.HttpContext.Items[FieldsKey] = fields;
            return fields;
        }

        public static async Task<string> FieldAsync(this HttpRequest request, string name)
            => (await request.FieldsAsync()).TryGetValue(name, out var v) ? v : null;

        // The user of the access token (oauth_token) in the request; null when there is none, or it is unknown, revoked or expired.
        public static async Task<User> UserFromRequestAsync(this Store store, HttpRequest request)
            => store.UserForAccessToken(await request.FieldAsync(Token));

        // The user resolved by RequireUser() for this request (null outside such endpoints).
        public static User CurrentUser(this HttpContext context)
            => context.Items.TryGetValue(UserKey, out var u) ? (User)u : null;

        // Endpoint filter for a route or group: answers HTTP 401 when the request has no valid access token,
        // otherwise stores the user for HttpContext.CurrentUser().
        public static TBuilder RequireUser<TBuilder>(this TBuilder builder) where TBuilder : IEndpointConventionBuilder
            => builder.AddEndpointFilter(async (ctx, next) =>
            {
                var http = ctx.HttpContext;
                var user = await http.RequestServices.GetRequiredService<Store>().UserFromRequestAsync(http.Request);
                if (user == null) return Errors.Unauthorized();
                http.Items[UserKey] = user;
                return await next(ctx);
            });
    }
}
