// Stand-in for the app's backend (which can't be had): the news feed, one news item, livestream teasers and birthdays.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class NewsEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            // The feed: every news item, newest first, paged.
            api.MapGet("/news", (HttpContext http, Store s) =>
            {
                var me = http.Me();
                lock (s.Sync)
                    return Api.Page(http.Request, s.Seed.News.OrderByDescending(n => n.CreatedAt).ThenByDescending(n => n.Id),
                                    n => Shapes.News(s, http.Request, n, me.Id));
            });

            api.MapGet("/news/{id:int}", (int id, HttpContext http, Store s) =>
            {
                lock (s.Sync)
                {
                    var n = s.Seed.News.FirstOrDefault(x => x.Id == id);
                    return n == null ? Api.Fail(Store.NewsNotFound, "news not found") : Results.Json(Shapes.News(s, http.Request, n, http.Me().Id));
                }
            });

            // The player ran out of teaser time: from now on the teaser shows as -1 (never plays) for this user.
            api.MapGet("/news/mark-livestream-teaser-as-viewed", (HttpContext http, Store s) =>
            {
                var id = http.Request.QueryInt("id", 0);
                lock (s.Sync)
                {
                    if (!s.Seed.News.Any(n => n.Id == id)) return Api.Fail(Store.NewsNotFound, "news not found");
                    s.TeasersViewed.Add((http.Me().Id, id));
                    return Api.Change(id);
                }
            });

            // Birthdays of my contacts, the next one first; created_at is the date of the coming birthday.
            api.MapGet("/birthdays", (HttpContext http, Store s) =>
            {
                var me = http.Me();
                var today = DateTime.UtcNow.Date;
                lock (s.Sync)
                {
                    var list = s.ContactsOf(me.Id).Select(s.UserById).Where(u => u != null && u.Profile.Birthday != 0).Select(u =>
                    {
                        var b = DateTimeOffset.FromUnixTimeSeconds(u.Profile.Birthday).UtcDateTime;
                        var next = SafeDate(today.Year, b.Month, b.Day);
                        if (next < today) next = SafeDate(today.Year + 1, b.Month, b.Day);
                        return (u, next: new DateTimeOffset(next, TimeSpan.Zero).ToUnixTimeSeconds());
                    }).OrderBy(x => x.next);
                    return Api.List(list, x => new
                    {
                        creator = new { id = x.u.Id, name = x.u.DisplayName, thumbnail = http.Request.Url(x.u.Profile.Image), role = x.u.Role },
                        created_at = x.next, birthday_at = x.u.Profile.Birthday,
                    });
                }
            });
        }

        private static DateTime SafeDate(int y, int m, int d) => new DateTime(y, m, Math.Min(d, DateTime.DaysInMonth(y, m)), 0, 0, 0, DateTimeKind.Utc);
    }
}
