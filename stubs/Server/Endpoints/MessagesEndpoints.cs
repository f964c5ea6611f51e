// Stand-in for the app's backend (which can't be had): inbox and outbox, reading, read flags, sending and deleting messages.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class MessagesEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/messages/inbox", (HttpContext http, Store s) => Box(http, s, 1));
            api.MapGet("/messages/outbox", (HttpContext http, Store s) => Box(http, s, 2));

            api.MapGet("/messages/{id:int}", (int id, HttpContext http, Store s) =>
            {
                lock (s.Sync)
                {
                    var m = Mine(s, http, id);
                    return m == null ? NotFound() : Results.Json(Shapes.Message(s, http.Request, m));
                }
            });

            // Body {"recipient_ids":[...],"subject":"...","body":"..."}: lands in the sender's outbox and each recipient's inbox.
            api.MapPost("/messages", async (HttpContext http, Store s) =>
            {
                var b = await Body.ReadAsync(http.Request);
                var to = b.Ints("recipient_ids");
                string subject = b.Str("subject") ?? b.Str("title"), text = b.Str("body") ?? b.Str("text");
                var me = http.Me();
                lock (s.Sync)
                {
                    if (to.Count == 0 || string.IsNullOrWhiteSpace(subject) || string.IsNullOrWhiteSpace(text))
                        return Api.Fail(Store.BadRequest, "recipients, subject and body are required");
                    if (to.Any(id => s.UserById(id) == null)) return Api.Fail(Store.UserNotFound, "user not found");
                    var sent = s.Deliver(me.Id, to, subject, text, Store.Now, 0, 0, null);
                    return Api.Change(sent.Id);
                }
            });

            // Body {"is_read":bool}
            api.MapMethods("/messages/{id:int}", new[] { "PATCH" }, async (int id, HttpContext http, Store s) =>
            {
                var b = await Body.ReadAsync(http.Request);
                lock (s.Sync)
                {
                    var m = Mine(s, http, id);
                    if (m == null) return NotFound();
                    m.IsRead = b.Bool("is_read") ?? b.Bool("message_read") ?? true;
                    return Api.Change(id);
                }
            });

            api.MapDelete("/messages/{id:int}", (int id, HttpContext http, Store s) =>
            {
                lock (s.Sync)
                {
                    var m = Mine(s, http, id);
                    if (m == null) return NotFound();
                    s.Mails.Remove(m);
                    return Api.Change(id);
                }
            });
        }

        private static IResult NotFound() => Api.Fail(Store.MessageNotFound, "message not found");

        private static Mail Mine(Store s, HttpContext http, int id) => s.Mails.FirstOrDefault(m => m.Id == id && m.Owner == http.Me().Id);

        // {"meta":{"from","to","total","unread"},"items":[Message]}, newest first.
        private static IResult Box(HttpContext http, Store s, int mailbox)
        {
            var me = http.Me();
            lock (s.Sync)
            {
                var box = s.Mails.Where(m => m.Owner == me.Id && m.Mailbox == mailbox).OrderByDescending(m => m.CreatedAt).ThenByDescending(m => m.Id).ToList();
                return Api.Page(http.Request, box, m => Shapes.Message(s, http.Request, m),
                                new Dictionary<string, object> { ["unread"] = box.Count(m => !m.IsRead) });
            }
        }
    }
}
