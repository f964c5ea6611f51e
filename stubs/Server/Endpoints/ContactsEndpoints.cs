// Stand-in for the app's backend (which can't be had): contacts, their diff, open requests (accept, decline, send, delete), suggestions and the address-book search.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class ContactsEndpoints
    {
        private static readonly Dictionary<int, string> Messages = new Dictionary<int, string>
        {
            [Store.ContactAcceptFailed] = "contact accept failed", [Store.ContactDeclineFailed] = "contact decline failed",
            [Store.ContactAddFailed] = "contact add failed", [Store.ContactDeleteFailed] = "contact delete failed",
            [Store.UserNotFound] = "user not found",
        };

        private static IResult Outcome(int error, int id) => Api.Outcome(error, error == 0 ? null : Messages[error], id);

        public static void Map(RouteGroupBuilder api)
        {
            // My contacts by name, paged; what a client has fetched is what contacts/diff compares with later.
            api.MapGet("/contacts", (HttpContext http, Store s) =>
            {
                var me = http.Me();
                lock (s.Sync)
                {
                    var all = s.ContactsOf(me.Id).Select(s.UserById).Where(u => u != null).OrderBy(u => u.DisplayName).ToList();
                    var (limit, offset) = Api.Paging(http.Request);
                    if (offset == 0 || !s.KnownContacts.ContainsKey(me.Id)) s.KnownContacts[me.Id] = new HashSet<int>();
                    s.KnownContacts[me.Id].UnionWith(all.Skip(offset).Take(limit).Select(u => u.Id));
                    return Api.Page(http.Request, all, u => Shapes.Contact(http.Request, u));
                }
            });

            // Contacts added (change 0) or deleted (change 1) since the client's last look.
            api.MapGet("/contacts/diff", (HttpContext http, Store s) =>
            {
                var me = http.Me();
                lock (s.Sync)
                {
                    var now = s.ContactsOf(me.Id).ToHashSet();
                    var known = s.KnownContacts.TryGetValue(me.Id, out var k) ? k : new HashSet<int>();
                    var changes = now.Except(known).Select(id => (id, change: 0)).Concat(known.Except(now).Select(id => (id, change: 1)))
                                     .Select(c => (u: s.UserById(c.id), c.change)).Where(c => c.u != null).ToList();
                    s.KnownContacts[me.Id] = now;
                    return Api.List(changes, c => Shapes.Contact(http.Request, c.u, c.change));
                }
            });

            // Requests other members sent me that are still open.
            api.MapGet("/contacts/open", (HttpContext http, Store s) =>
            {
                var me = http.Me();
                lock (s.Sync)
                    return Api.List(s.Requests.Where(r => r.To == me.Id && r.State == ContactRequest.Open).OrderByDescending(r => r.CreatedAt)
                                     .Select(r => s.UserById(r.From)).Where(u => u != null).ToList(), u => Shapes.Contact(http.Request, u));
            });

            // Members I am not connected with, most common contacts first.
            api.MapGet("/contacts/suggestion", (HttpContext http, Store s) =>
            {
                var me = http.Me();
                lock (s.Sync)
                {
                    var mine = s.ContactsOf(me.Id);
                    var list = s.Users.Where(u => u.Id != me.Id && s.Relationship(me.Id, u.Id) is 0 or 5)
                                      .OrderByDescending(u => s.ContactsOf(u.Id).Intersect(mine).Count()).ThenBy(u => u.DisplayName).ToList();
                    return Api.Page(http.Request, list, u => Shapes.Contact(http.Request, u));
                }
            });

            api.MapMethods("/contacts/search", new[] { "GET", "POST" }, Search);

            api.MapMethods("/contacts/{id:int}", new[] { "PATCH" }, (int id, HttpContext http, Store s) => { lock (s.Sync) return Outcome(s.SendContactRequest(http.Me().Id, id), id); });
            api.MapDelete("/contacts/{id:int}", (int id, HttpContext http, Store s) => { lock (s.Sync) return Outcome(s.DeleteContact(http.Me().Id, id), id); });
            api.MapMethods("/contacts/open/{id:int}", new[] { "PATCH" }, (int id, HttpContext http, Store s) => { lock (s.Sync) return Outcome(s.AcceptContactRequest(http.Me().Id, id), id); });
            api.MapDelete("/contacts/open/{id:int}", (int id, HttpContext http, Store s) => { lock (s.Sync) return Outcome(s.DeclineContactRequest(http.Me().Id, id), id); });
        }

        // Address-book match. Body {"query":"<base64(gzip(JSON))>","compressed":true} or {"query":{"phone":[...],"email":[...]}}; answers [Member].
        private static async Task<IResult> Search(HttpContext http, Store s)
        {
            var body = await Body.ReadAsync(http.Request);
            JsonElement query = default;
            try
            {
                var q = body.Prop("query");
                if (q?.ValueKind == JsonValueKind.Object) query = q.Value;
                else if (q?.ValueKind == JsonValueKind.String)
                {
                    var text = q.Value.GetString();
                    if (body.Bool("compressed") != false)
                    {
                        using var gz = new GZipStream(new MemoryStream(Convert.FromBase64String(text)), CompressionMode.Decompress);
                        text = new StreamReader(gz).ReadToEnd();
                    }
                    var root = JsonDocument.Parse(text).RootElement;
                    query = root.TryGetProperty("query", out var inner) ? inner.Clone() : root.Clone();
                }
            }
            catch (Exception) { return Api.Fail(Store.BadRequest, "unreadable query"); }

            List<string> Values(string name) => query.ValueKind == JsonValueKind.Object && query.TryGetProperty(name, out var a) && a.ValueKind == JsonValueKind.Array
                ? a.EnumerateArray().Where(e => e.ValueKind == JsonValueKind.String).Select(e => e.GetString()).ToList() : new List<string>();
            var emails = Values("email").Select(e => e.Trim().ToLowerInvariant()).ToHashSet();
            var phones = Values("phone").Select(Digits).Where(p => p.Length > 3).ToList();
            var me = http.Me();
            lock (s.Sync)
            {
                var hits = s.Users.Where(u => u.Id != me.Id && (
                    (u.Profile.Email != null && emails.Contains(u.Profile.Email.ToLowerInvariant())) ||
                    phones.Any(p => SamePhone(p, Digits(u.Profile.Phone)) || SamePhone(p, Digits(u.Profile.MobilePhone))))).ToList();
                return Api.List(hits, u => Shapes.Member(s, http.Request, u, me.Id, false));
            }
        }

        private static string Digits(string s) => s == null ? "" : new string(s.Where(char.IsDigit).ToArray());

        // Same number if the last 9 digits agree (so "+49 170 ..." matches "0170 ..."), or exactly for short numbers.
        private static bool SamePhone(string a, string b)
            => a.Length > 3 && b.Length > 3 && (a.Length >= 9 && b.Length >= 9 ? a[^9..] == b[^9..] : a == b);
    }
}
