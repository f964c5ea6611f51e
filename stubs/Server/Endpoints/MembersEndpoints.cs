// Stand-in for the app's backend (which can't be had): member profiles, their animals and albums, the profile picture and the results web page.
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class MembersEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/users/{id:int}", (int id, HttpContext http, Store s) =>
            {
                lock (s.Sync)
                {
                    var u = s.UserById(id);
                    return u == null ? Api.Fail(Store.UserNotFound, "user not found") : Results.Json(Shapes.Member(s, http.Request, u, http.Me().Id));
                }
            });

            // Animals the member owns or bred.
            api.MapGet("/users/{id:int}/animals", (int id, HttpContext http, Store s) =>
            {
                lock (s.Sync)
                {
                    if (s.UserById(id) == null) return Api.Fail(Store.UserNotFound, "user not found");
                    return Api.List(s.Seed.Animals.Where(a => s.OwnsAnimal(id, a)), a => Shapes.Animal(s, http.Request, a, http.Me().Id));
                }
            });

            // Albums: premium viewers only (or one's own), paged.
            api.MapGet("/users/{id:int}/albums", (int id, HttpContext http, Store s) =>
            {
                var me = http.Me();
                lock (s.Sync)
                {
                    if (s.UserById(id) == null) return Api.Fail(Store.UserNotFound, "user not found");
                    if (me.Id != id && !me.IsPremium()) return Api.Fail(Store.PremiumRequired, "premium account required");
                    return Api.Page(http.Request, s.Seed.Albums.Where(a => a.Owner == id).OrderByDescending(a => a.CreatedAt), a => Shapes.Album(http.Request, a));
                }
            });

            // New profile picture from the upload host: {"files":["<file ident>"],"ident":"<upload-host ident>"}.
            api.MapPut("/members/{id:int}/profile", async (int id, HttpContext http, Store s) =>
            {
                var body = await Body.ReadAsync(http.Request);
                var me = http.Me();
                lock (s.Sync)
                {
                    if (s.UserById(id) == null) return Api.Fail(Store.UserNotFound, "user not found");
                    if (id != me.Id) return Api.Fail(20403, "not your profile");
                    var up = UploadsEndpoints.Take(s, body.Strs("files").FirstOrDefault(), body.Str("ident"));
                    if (up == null) return Api.Fail(Store.NoFiles, "no files");
                    me.Profile.Image = UploadsEndpoints.MediaPath(up);
                    s.AddNews(22, me.Id, new() { me.Id });
                    return Api.Change(me.Id);
                }
            });

            // The results web page the app opens in a WebView (signed with the OAuth fields in the query).
            api.MapGet("/users/{id:int}/results", (int id, Store s) => ResultsPage(s, id, true));
            api.MapGet("/animals/{id:int}/results", (int id, Store s) => ResultsPage(s, id, false));
        }

        private static IResult ResultsPage(Store s, int id, bool ofUser)
        {
            lock (s.Sync)
            {
                var title = ofUser ? s.UserById(id)?.DisplayName : s.Animal(id)?.Name;
                if (title == null) return Api.Fail(ofUser ? Store.UserNotFound : Store.AnimalNotFound, "not found");
                var rows = s.Seed.Events.SelectMany(e => e.Results.Select(x => (e, x))).Where(p => ofUser ? p.x.UserId == id : p.x.AnimalId == id)
                    .Select(p => $"<tr><td>{WebUtility.HtmlEncode(p.e.Name)}</td><td>{p.x.Rank}</td><td>{p.x.A + p.x.B + p.x.C}</td></tr>");
                var html = $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Results</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1>"
                         + $"<table><tr><th>Event</th><th>Rank</th><th>Total</th></tr>{string.Concat(rows)}</table></body></html>";
                return Results.Content(html, "text/html; charset=utf-8");
            }
        }
    }
}
