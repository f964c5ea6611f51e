// Stand-in for the app's backend (which can't be had): the notification settings of the current user.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class SettingsEndpoints
    {
        public static void Map(RouteGroupBuilder api)
        {
            // {"notify_pn":bool,"notify_new_contact":bool,"notify_birthday_reminder":bool,"notify_new_entries_timeline":bool}
            api.MapGet("/users/settings/notifications", (HttpContext http, Store s) =>
            {
                lock (s.Sync) return Results.Json(http.Me().Notifications);
            });

            // The same object; fields left out keep their value. Answers the settings as saved.
            api.MapPost("/users/settings/savenotifications", async (HttpContext http, Store s) =>
            {
                var b = await Body.ReadAsync(http.Request);
                lock (s.Sync)
                {
                    var n = http.Me().Notifications;
                    n.notify_pn = b.Bool("notify_pn") ?? n.notify_pn;
                    n.notify_new_contact = b.Bool("notify_new_contact") ?? n.notify_new_contact;
                    n.notify_birthday_reminder = b.Bool("notify_birthday_reminder") ?? n.notify_birthday_reminder;
                    n.notify_new_entries_timeline = b.Bool("notify_new_entries_timeline") ?? n.notify_new_entries_timeline;
                    return Results.Json(n);
                }
            });
        }
    }
}
