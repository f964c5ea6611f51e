// Stand-in for the app's backend (which can't be had): breeds (litters) and breed plannings.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class BreedsEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/breeds/{id:int}", (int id, HttpContext http, Store s) =>
            {
                lock (s.Sync)
                {
                    var b = s.Breed(id);
                    return b == null ? Api.Fail(Store.NoVisibleBreed, "no visible breed") : Results.Json(Shapes.Breed(s, http.Request, b, http.Me().Id));
                }
            });

            api.MapGet("/breedplannings/{id:int}", (int id, HttpContext http, Store s) =>
            {
                lock (s.Sync)
                {
                    var b = s.Planning(id);
                    return b == null ? Api.Fail(Store.NoVisibleBreed, "no visible breed") : Results.Json(Shapes.Planning(s, http.Request, b, http.Me().Id));
                }
            });
        }
    }
}
