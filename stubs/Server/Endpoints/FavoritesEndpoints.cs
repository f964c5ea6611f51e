// Stand-in for the app's backend (which can't be had): each user's favourite animals and breeds.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class FavoritesEndpoints
    {
        private static readonly string[] Subscribe = { "PUT", "PATCH", "POST" };

        public static void Map(RouteGroupBuilder api)
        {
            // Paged, in the order they were added (newest first).
            api.MapGet("/favorites/animals", (HttpContext http, Store s) =>
            {
                var me = http.Me();
                lock (s.Sync)
                    return Api.Page(http.Request, Enumerable.Reverse(s.FavAnimals(me.Id)).Select(s.Animal).Where(a => a != null).ToList(), a => Shapes.Animal(s, http.Request, a, me.Id));
            });
            api.MapGet("/favorites/breeds", (HttpContext http, Store s) =>
            {
                var me = http.Me();
                lock (s.Sync)
                    return Api.Page(http.Request, Enumerable.Reverse(s.FavBreeds(me.Id)).Select(s.Breed).Where(b => b != null).ToList(), b => Shapes.Breed(s, http.Request, b, me.Id));
            });

            api.MapMethods("/favorites/animals/{id:int}", Subscribe, (int id, HttpContext http, Store s) => Animal(http, s, id, true));
            api.MapDelete("/favorites/animals/{id:int}", (int id, HttpContext http, Store s) => Animal(http, s, id, false));
            api.MapMethods("/favorites/breeds/{id:int}", Subscribe, (int id, HttpContext http, Store s) => Breed(http, s, id, true));
            api.MapDelete("/favorites/breeds/{id:int}", (int id, HttpContext http, Store s) => Breed(http, s, id, false));
        }

        private static IResult Animal(HttpContext http, Store s, int id, bool on)
        {
            lock (s.Sync)
            {
                if (s.Animal(id) == null) return Api.Fail(Store.AnimalNotFound, "animal not found");
                Toggle(s.FavAnimals(http.Me().Id), id, on);
                return Api.Change(id);
            }
        }

        private static IResult Breed(HttpContext http, Store s, int id, bool on)
        {
            lock (s.Sync)
            {
                if (s.Breed(id) == null) return Api.Fail(Store.NoVisibleBreed, "no visible breed");
                Toggle(s.FavBreeds(http.Me().Id), id, on);
                return Api.Change(id);
            }
        }

        // Re-adding moves it to the end (newest).
        private static void Toggle(System.Collections.Generic.List<int> set, int id, bool on)
        {
            set.Remove(id);
            if (on) set.Add(id);
        }
    }
}
