// Stand-in for the app's backend (which can't be had): events, their results, and answers to event invitations.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class EventsEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/events", (HttpContext http, Store s) =>
            {
                lock (s.Sync) return Api.Page(http.Request, s.Seed.Events.OrderByDescending(e => e.StartsAt), e => Shapes.Event(s, e, false));
            });

            api.MapGet("/events/{id:int}", (int id, Store s) =>
            {
                lock (s.Sync)
                {
                    var e = s.Event(id);
                    return e == null ? Api.Fail(Store.EventNotFound, "event not found") : Results.Json(Shapes.Event(s, e, true));
                }
            });

            api.MapGet("/events/{id:int}/results", (int id, HttpContext http, Store s) =>
            {
                lock (s.Sync)
                {
                    var e = s.Event(id);
                    return e == null ? Api.Fail(Store.EventNotFound, "event not found") : Api.Page(http.Request, e.Results.OrderBy(x => x.Rank), x => Shapes.Result(s, x));
                }
            });

            api.MapGet("/results/{id:int}", (int id, Store s) =>
            {
                lock (s.Sync)
                {
                    var x = s.Seed.Events.SelectMany(e => e.Results).FirstOrDefault(r => r.Id == id);
                    return x == null ? Api.Fail(Store.ResultNotFound, "result not found") : Results.Json(Shapes.Result(s, x));
                }
            });

            // Answers to an invitation (id = the message's message_ref_id, the event).
            foreach (var answer in new[] { "participate", "tentative", "accept" })
                api.MapMethods("/event/open/{id:int}/" + answer, new[] { "PATCH" }, (int id, HttpContext http, Store s) => Answer(http, s, id, answer));
            api.MapDelete("/event/open/{id:int}/decline", (int id, HttpContext http, Store s) => Answer(http, s, id, "decline"));
        }

        private static IResult Answer(HttpContext http, Store s, int id, string answer)
        {
            var me = http.Me();
            lock (s.Sync)
            {
                if (s.Event(id) == null) return Api.Fail(Store.EventNotFound, "event not found");
                s.EventAnswers[(me.Id, id)] = answer;
                foreach (var m in s.Mails.Where(m => m.Owner == me.Id && m.Type == 2 && m.RefId == id)) { m.Type = 3; m.IsRead = true; }
                return Api.Change(id);
            }
        }
    }
}
