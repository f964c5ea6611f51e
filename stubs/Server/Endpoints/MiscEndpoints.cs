// Stand-in for the app's backend (which can't be had): insights, push badge resets, app version, rules PDFs, the registration and forgotten-password pages.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class MiscEndpoints
    {
        public static void Map(RouteGroupBuilder api, WebApplication app)
        {
            // {"views":[{"ref_id":int,"type":int}]} (type 1 user ... 6 results); NewID = number of views recorded.
            api.MapPost("/insights/track", async (HttpContext http, Store s) =>
            {
                var b = await Body.ReadAsync(http.Request);
                var views = b.Prop("views") is System.Text.Json.JsonElement v && v.ValueKind == System.Text.Json.JsonValueKind.Array
                    ? v.EnumerateArray().Where(e => e.ValueKind == System.Text.Json.JsonValueKind.Object).ToList() : new();
                lock (s.Sync)
                    foreach (var e in views)
                        s.Insights.Add(new { user = http.Me().Id, ref_id = e.TryGetProperty("ref_id", out var id) ? id.GetRawText() : null,
                                             type = e.TryGetProperty("type", out var t) ? t.GetRawText() : null, at = Store.Now });
                return Api.Change(views.Count);
            });

            // Badge resets: push/reset/{group}, push/resetuser (the current user), push/resetuser/{id}.
            api.MapMethods("/push/reset/{id:int}", new[] { "PATCH" }, (int id, HttpContext http, Store s) => Reset(http, s, "group", id));
            api.MapMethods("/push/resetuser", new[] { "PATCH" }, (HttpContext http, Store s) => Reset(http, s, "user", http.Me().Id));
            api.MapMethods("/push/resetuser/{id:int}", new[] { "PATCH" }, (int id, HttpContext http, Store s) => Reset(http, s, "user", id));

            // {"version":"x.y.z"} of the app in the store, per platform (android, ios).
            api.MapGet("/platform/{platform}/version", (string platform, Store s) =>
            {
                lock (s.Sync)
                    return s.Seed.AppVersions.TryGetValue(platform.ToLowerInvariant(), out var v)
                        ? Results.Json(new { version = v }) : Api.Fail(404, "unknown platform");
            });

            // {"ipo":{"rev":"Y-M-D","uri":"<pdf>","pic":"...","description_pic":"..."},"agility":...,"mondioring":...,"obedience":...}
            api.MapGet("/rules", (HttpContext http, Store s) =>
            {
                lock (s.Sync)
                    return Results.Json(s.Seed.Rules.ToDictionary(p => p.Key, p => new
                    {
                        rev = p.Value.Rev, uri = http.Request.Url(p.Value.Uri), pic = http.Request.Url(p.Value.Pic), description_pic = http.Request.Url(p.Value.DescriptionPic),
                    }));
            });

            // Host-root pages: reachability, the web registration and the forgotten-password page (which the stand-in cannot do).
            app.MapGet("/", () => Results.Text("Quatetro backend stand-in"));
            app.MapGet("/apiv2/user_register/index", () => Results.Content(
                "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Register</title></head><body><h1>Registration</h1>"
                + "<p>New accounts cannot be made on this stand-in server; sign in with a seed user.</p></body></html>", "text/html; charset=utf-8"));
            app.MapGet("/password/forgot", () => Results.Content(
                "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Forgot password</title></head><body><h1>Forgot password</h1>"
                + "<p>This stand-in server sends no e-mail; the seed users' passwords are in the README.</p></body></html>", "text/html; charset=utf-8"));
        }

        private static IResult Reset(HttpContext http, Store s, string kind, int id)
        {
            lock (s.Sync) s.PushResets.Add((Store.Now, http.Me().Id, kind, id));
            return Api.Change(id);
        }
    }
}
