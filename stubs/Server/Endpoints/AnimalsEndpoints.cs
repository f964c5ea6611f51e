// Stand-in for the app's backend (which can't be had): animals with their owners, breeders, litters, images and videos, and adding media to them.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class AnimalsEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/animals/{id:int}", (int id, HttpContext http, Store s) => With(s, id, a => Results.Json(Shapes.Animal(s, http.Request, a, http.Me().Id))));

            api.MapGet("/animals/{id:int}/owners", (int id, HttpContext http, Store s)
                => With(s, id, a => Api.List(a.Owners.Select(s.UserById).Where(u => u != null), u => Shapes.Member(s, http.Request, u, http.Me().Id, false))));
            api.MapGet("/animals/{id:int}/breeders", (int id, HttpContext http, Store s)
                => With(s, id, a => Api.List(a.Breeders.Select(s.UserById).Where(u => u != null), u => Shapes.Member(s, http.Request, u, http.Me().Id, false))));

            // Litters the animal is father or mother of.
            api.MapGet("/animals/{id:int}/breeds", (int id, HttpContext http, Store s)
                => With(s, id, a => Api.List(s.Seed.Breeds.Where(b => b.FatherId == id || b.MotherId == id), b => Shapes.Breed(s, http.Request, b, http.Me().Id))));

            // Paged, newest first; meta.is_locked: only owners and breeders may add media.
            api.MapGet("/animals/{id:int}/images", (int id, HttpContext http, Store s) => With(s, id, a =>
                Api.Page(http.Request, a.Images.OrderByDescending(m => m.CreatedAt).ThenByDescending(m => m.Id), m => Shapes.Image(http.Request, m),
                         new Dictionary<string, object> { ["is_locked"] = !s.OwnsAnimal(http.Me().Id, a) })));
            api.MapGet("/animals/{id:int}/videos", (int id, HttpContext http, Store s) => With(s, id, a =>
                Api.Page(http.Request, a.Videos.Select((v, i) => (v, i)), p => Shapes.Video(http.Request, p.v, p.i),
                         new Dictionary<string, object> { ["is_locked"] = !s.OwnsAnimal(http.Me().Id, a) })));

            // The pedigree page (signed in the query): the animal, its parents and grandparents from the seed, each a wd://animals/{id} link (0: unknown).
            api.MapGet("/animals/{id:int}/pedigree", (int id, Store s) =>
            {
                lock (s.Sync)
                {
                    var a = s.Animal(id);
                    if (a == null) return Results.NotFound();
                    var html = new System.Text.StringBuilder("<html><body><h1>" + System.Net.WebUtility.HtmlEncode(a.Name) + "</h1>");
                    void Ancestor(int aid, string role, int depth)
                    {
                        var p = aid == 0 ? null : s.Animal(aid);
                        html.Append("<p style=\"margin-left:" + depth * 2 + "em\">" + role + ": <a href=\"wd://animals/" + (p?.Id ?? 0) + "\">"
                                    + System.Net.WebUtility.HtmlEncode(p?.Name ?? "?") + "</a></p>");
                        if (p != null && depth < 2) { Ancestor(p.FatherId, "Father", depth + 1); Ancestor(p.MotherId, "Mother", depth + 1); }
                    }
                    Ancestor(a.FatherId, "Father", 1);
                    Ancestor(a.MotherId, "Mother", 1);
                    return Results.Content(html.Append("</body></html>").ToString(), "text/html");
                }
            });

            // Registering uploaded files: {"files":[ident...],"ident":batch,"descriptions":[...],"main":index}; videos also "classic":["1"|"0",...].
            api.MapPost("/animals/{id:int}/images", (int id, HttpContext http, Store s) => AddMedia(http, s, id, false));
            api.MapPost("/animals/{id:int}/videos", (int id, HttpContext http, Store s) => AddMedia(http, s, id, true));

            // New profile picture: {"files":[ident],"ident":batch}.
            api.MapPut("/animals/{id:int}/profile", async (int id, HttpContext http, Store s) =>
            {
                var b = await Body.ReadAsync(http.Request);
                lock (s.Sync)
                {
                    var a = s.Animal(id);
                    if (a == null) return Api.Fail(Store.AnimalNotFound, "animal not found");
                    if (!s.OwnsAnimal(http.Me().Id, a)) return Api.Fail(20403, "not your animal");
                    var up = UploadsEndpoints.Take(s, b.Strs("files").FirstOrDefault() ?? b.Str("file"), b.Str("ident"));
                    if (up == null) return Api.Fail(Store.NoFiles, "no files");
                    a.Image = UploadsEndpoints.MediaPath(up);
                    return Api.Change(id);
                }
            });
        }

        private static IResult With(Store s, int id, System.Func<AnimalSeed, IResult> answer)
        {
            lock (s.Sync)
            {
                var a = s.Animal(id);
                return a == null ? Api.Fail(Store.AnimalNotFound, "animal not found") : answer(a);
            }
        }

        private static async Task<IResult> AddMedia(HttpContext http, Store s, int id, bool videos)
        {
            var b = await Body.ReadAsync(http.Request);
            var me = http.Me();
            lock (s.Sync)
            {
                var a = s.Animal(id);
                if (a == null) return Api.Fail(Store.AnimalNotFound, "animal not found");
                if (!s.OwnsAnimal(me.Id, a)) return Api.Fail(20403, "not your animal");
                var added = UploadsEndpoints.TakeAll(s, b).Select((up, i) => new MediaSeed
                {
                    Id = s.NextId(), Src = UploadsEndpoints.MediaPath(up), Thumbnail = videos ? Shapes.VideoThumbnail : UploadsEndpoints.MediaPath(up),
                    Description = UploadsEndpoints.Nth(b.Strs("descriptions"), i), CreatedAt = Store.Now, HasAudio = videos,
                    IsPremium = videos && UploadsEndpoints.Nth(b.Strs("classic"), i) == "0",
                }).ToList();
                if (added.Count == 0) return Api.Fail(Store.NoFiles, "no files");
                (videos ? a.Videos : a.Images).AddRange(added);
                var main = b.Str("main");
                if (!videos && int.TryParse(main, out var mi) && mi >= 0 && mi < added.Count) a.Image = added[mi].Src;
                s.AddNews(videos ? 6 : 12, me.Id, new List<int> { id });
                return Api.Change(added[0].Id);
            }
        }
    }
}
