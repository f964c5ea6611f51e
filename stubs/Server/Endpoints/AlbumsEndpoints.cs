// Stand-in for the app's backend (which can't be had): albums, their images (paged), adding and deleting images.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class AlbumsEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/albums/{id:int}", (int id, HttpContext http, Store s) => Read(http, s, id, a => Results.Json(Shapes.Album(http.Request, a))));

            // Images in album order, paged (the album screen asks for 12 at a time).
            api.MapGet("/albums/{id:int}/images", (int id, HttpContext http, Store s)
                => Read(http, s, id, a => Api.Page(http.Request, a.Images, m => Shapes.Image(http.Request, m), null, 12)));

            // {"files":[ident...],"ident":batch,"descriptions":[...],"main":index}: appends the uploaded pictures.
            api.MapPost("/albums/{id:int}/images", (int id, HttpContext http, Store s) => Write(http, s, id, (a, b, me) =>
            {
                var added = UploadsEndpoints.TakeAll(s, b).Select((up, i) => new MediaSeed
                {
                    Id = s.NextId(), Src = UploadsEndpoints.MediaPath(up), Description = UploadsEndpoints.Nth(b.Strs("descriptions"), i), CreatedAt = Store.Now,
                }).ToList();
                if (added.Count == 0) return Api.Fail(Store.NoFiles, "no files");
                a.Images.AddRange(added);
                s.AddNews(11, me.Id, new List<int> { id });
                return Api.Change(added[0].Id);
            }));

            // {"positions":[0-based positions]}: removes those pictures (DELETE with a body, or POST .../images/delete).
            api.MapDelete("/albums/{id:int}/images", (int id, HttpContext http, Store s) => Write(http, s, id, DeleteImages));
            api.MapPost("/albums/{id:int}/images/delete", (int id, HttpContext http, Store s) => Write(http, s, id, DeleteImages));
        }

        private static IResult DeleteImages(AlbumSeed a, Body b, User me)
        {
            var positions = b.Ints("positions").Concat(b.Ints("position")).Where(p => p >= 0 && p < a.Images.Count).Distinct().OrderByDescending(p => p).ToList();
            if (positions.Count == 0) return Api.Fail(Store.NoFiles, "no images at these positions");
            foreach (var p in positions) a.Images.RemoveAt(p);
            return Api.Change(a.Id);
        }

        // Albums are for premium members (and their owners).
        private static IResult Read(HttpContext http, Store s, int id, System.Func<AlbumSeed, IResult> answer)
        {
            var me = http.Me();
            lock (s.Sync)
            {
                var a = s.Album(id);
                if (a == null) return Api.Fail(Store.AlbumNotFound, "album not found");
                if (a.Owner != me.Id && !me.IsPremium()) return Api.Fail(Store.PremiumRequired, "premium account required");
                return answer(a);
            }
        }

        private static async Task<IResult> Write(HttpContext http, Store s, int id, System.Func<AlbumSeed, Body, User, IResult> change)
        {
            var b = await Body.ReadAsync(http.Request);
            var me = http.Me();
            lock (s.Sync)
            {
                var a = s.Album(id);
                if (a == null) return Api.Fail(Store.AlbumNotFound, "album not found");
                if (a.Owner != me.Id) return Api.Fail(Store.AlbumRights, "no rights to change this album");
                return change(a, b, me);
            }
        }
    }
}
