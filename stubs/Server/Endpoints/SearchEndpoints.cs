// Stand-in for the app's backend (which can't be had): search by name over members and animals (mixed, members only, animals only).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class SearchEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            // ?query=<text>&limit=&offset=; {"meta":{"from","to","total"},"items":[Search]} with type 0 animal, 1 member. search = both kinds.
            api.MapGet("/search", (HttpContext http, Store s) => Search(http, s, "mixed"));
            api.MapGet("/search/members", (HttpContext http, Store s) => Search(http, s, "members"));
            api.MapGet("/search/animals", (HttpContext http, Store s) => Search(http, s, "animals"));
        }

        private static IResult Search(HttpContext http, Store s, string type)
        {
            var q = (http.Request.Query["query"].FirstOrDefault() ?? "").Trim();
            bool members = type != "animals", animals = type != "members";
            var me = http.Me();
            lock (s.Sync)
            {
                var hits = new List<(object hit, string name)>();
                if (q.Length > 0)
                {
                    if (members) hits.AddRange(s.Users.Where(u => u.Id != me.Id && Matches(q, u.DisplayName, u.Name, u.Profile.Kennel)).Select(u => ((object)u, u.DisplayName)));
                    if (animals) hits.AddRange(s.Seed.Animals.Where(a => Matches(q, a.Name)).Select(a => ((object)a, a.Name)));
                }
                // Names starting with the query first, then alphabetical.
                var ordered = hits.OrderBy(h => h.name.StartsWith(q, StringComparison.OrdinalIgnoreCase) ? 0 : 1).ThenBy(h => h.name, StringComparer.OrdinalIgnoreCase);
                return Api.Page(http.Request, ordered, h => Shapes.SearchHit(http.Request, h.hit));
            }
        }

        private static bool Matches(string q, params string[] names) => names.Any(n => n != null && n.Contains(q, StringComparison.OrdinalIgnoreCase));
    }
}
