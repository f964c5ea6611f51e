// Stand-in for the app's backend (which can't be had): the sign-in routes /auth/*; issues consumers and tokens for the seed users, never checks signatures.
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class AuthEndpoints
    {
        private static readonly string[] GetOrPost = { "GET", "POST" };

        public static void Map(RouteGroupBuilder api)
        {
            api.MapMethods("/auth/register", GetOrPost, Register);
            api.MapMethods("/auth/update", GetOrPost, Update);
            api.MapMethods("/auth/request", GetOrPost, RequestToken);
            api.MapMethods("/auth/authorize", GetOrPost, Authorize);
            api.MapMethods("/auth/access", GetOrPost, Access);
            api.MapMethods("/auth/invalidate", GetOrPost, Invalidate);
        }

        private static async Task<IResult> Register(HttpRequest request, Store store)
        {
            var f = await request.FieldsAsync();
            f.TryGetValue("credentials", out var credentials);
            f.TryGetValue("json", out var json);
            if (!Credentials.TryDecrypt(credentials, store.CredentialsPassphrase, out var name, out var pass))
                return Errors.Json(401, "Invalid credentials");
            var user = store.CheckLogin(name, pass);
            if (user == null) return Errors.Json(401, "Invalid credentials");
            var c = store.RegisterConsumer(user, json);
            return Results.Json(new
            {
                osr_usa_id_ref = user.Id,
                requester_role = user.Role,
                osr_consumer_key = c.Key,
                osr_consumer_secret = c.Secret,
            });
        }

        private static async Task<IResult> Update(HttpRequest request, Store store)
        {
            var key = await request.FieldAsync("consumer_key") ?? await request.FieldAsync(OAuthRequest.ConsumerKey);
            if (!store.UpdateConsumer(key, await request.FieldAsync("json")))
                return Errors.Json(401, "Unknown consumer");
            return Errors.Ok();
        }

        private static async Task<IResult> RequestToken(HttpRequest request, Store store)
        {
            var t = store.IssueRequestToken(await request.FieldAsync(OAuthRequest.ConsumerKey));
            return t == null ? Errors.Unauthorized("Unknown consumer") : TokenAnswer(t);
        }

        private static async Task<IResult> Authorize(HttpRequest request, Store store)
        {
            // This call alone authorizes the request token, with no user approval step and no
            // oauth_verifier, unlike the OAuth 1.0a flow.
            var ok = store.AuthorizeRequestToken(await request.FieldAsync(OAuthRequest.ConsumerKey), await request.FieldAsync(OAuthRequest.Token));
            return ok ? Errors.Ok() : Errors.Unauthorized("Unknown request token");
        }

        private static async Task<IResult> Access(HttpRequest request, Store store)
        {
            var t = store.IssueAccessToken(await request.FieldAsync(OAuthRequest.ConsumerKey), await request.FieldAsync(OAuthRequest.Token));
            return t == null ? Errors.Unauthorized("Unknown or unauthorized request token") : TokenAnswer(t);
        }

        private static async Task<IResult> Invalidate(HttpRequest request, Store store)
        {
            store.Invalidate(await request.FieldAsync(OAuthRequest.ConsumerKey), await request.FieldAsync(OAuthRequest.Token));
            return Errors.Ok();
        }

        // oauth_token=...&oauth_token_secret=...&xoauth_token_ttl=<expiry, Unix seconds> as text/plain (hex values, nothing to escape).
        private static IResult TokenAnswer(Token t)
            => Results.Text("oauth_token=" + t.Value + "&oauth_token_secret=" + t.Secret + "&xoauth_token_ttl=" + t.ExpiresAt, "text/plain");
    }
}
