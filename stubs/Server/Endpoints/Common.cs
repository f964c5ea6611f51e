// Stand-in for the app's backend (which can't be had): shared helpers of the endpoints (paging, change results, request bodies).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class Api
    {
        // ChangeResult: {"IsError":false,"ErrorNumber":0,"ErrorMessage":null,"NewID":N}
        public static IResult Change(int newId = 0)
            => Results.Json(new { IsError = false, ErrorNumber = 0, ErrorMessage = (string)null, NewID = newId });

        // A change the server refused: HTTP 500 with {"error":true,"errorno":N,"errormsg":"..."} (what the view models read).
        public static IResult Fail(int errorno, string errormsg) => Errors.Server(errorno, errormsg);

        // 0 means done (ChangeResult), anything else is the error number.
        public static IResult Outcome(int error, string message, int newId = 0) => error == 0 ? Change(newId) : Fail(error, message);

        public static User Me(this HttpContext http) => http.CurrentUser();

        public static string Url(this HttpRequest r, string path) => ServerHost.AbsoluteUrl(r, path);

        public static int QueryInt(this HttpRequest r, string name, int fallback)
            => int.TryParse(r.Query[name].ToString(), out var v) ? v : fallback;

        // limit (default 10; 0 or less = everything) and offset from the query.
        public static (int Limit, int Offset) Paging(HttpRequest r, int defaultLimit = 10)
        {
            var limit = r.QueryInt("limit", defaultLimit);
            var offset = Math.Max(0, r.QueryInt("offset", 0));
            return (limit <= 0 ? int.MaxValue : limit, offset);
        }

        // {"meta":{"from":first (1-based),"to":last,"total":N,...extra},"items":[...]}
        public static IResult Page<T>(HttpRequest r, IEnumerable<T> all, Func<T, object> shape, Dictionary<string, object> extra = null, int defaultLimit = 10)
        {
            var list = all.ToList();
            var (limit, offset) = Paging(r, defaultLimit);
            var items = list.Skip(offset).Take(limit).Select(shape).ToList();
            var meta = new Dictionary<string, object> { ["from"] = items.Count == 0 ? offset : offset + 1, ["to"] = offset + items.Count, ["total"] = list.Count };
            if (extra != null) foreach (var p in extra) meta[p.Key] = p.Value;
            return Results.Json(new { meta, items });
        }

        // A bare JSON array ([] when empty).
        public static IResult List<T>(IEnumerable<T> all, Func<T, object> shape) => Results.Json(all.Select(shape).ToList());

        public static bool IsPremium(this User u) => u != null && u.Role >= Store.Premium;
    }

    // The request body: a JSON object, or else the form/query/OAuth fields. Names are case-insensitive.
    public class Body
    {
        private JsonElement _json;
        private IReadOnlyDictionary<string, string> _fields;

        public static async Task<Body> ReadAsync(HttpRequest r)
        {
            var b = new Body();
            if (!r.HasFormContentType)
            {
                try
                {
                    using var reader = new StreamReader(r.Body);
                    var text = await reader.ReadToEndAsync();
                    if (!string.IsNullOrWhiteSpace(text)) b._json = JsonDocument.Parse(text).RootElement.Clone();
                }
                catch (Exception) { /* not JSON: fields only */ }
            }
            b._fields = await r.FieldsAsync();
            return b;
        }

        public JsonElement? Prop(string name)
        {
            if (_json.ValueKind != JsonValueKind.Object) return null;
            foreach (var p in _json.EnumerateObject())
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p.Value;
            return null;
        }

        public bool Has(string name) => Prop(name) != null || _fields.ContainsKey(name);

        public string Str(string name)
        {
            var p = Prop(name);
            if (p != null) return p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                                 : p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.GetRawText();
            return _fields.TryGetValue(name, out var v) ? v : null;
        }

        public bool? Bool(string name)
        {
            var p = Prop(name);
            if (p?.ValueKind == JsonValueKind.True) return true;
            if (p?.ValueKind == JsonValueKind.False) return false;
            var s = Str(name);
            if (s == null) return null;
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public List<string> Strs(string name)
        {
            var p = Prop(name);
            if (p?.ValueKind == JsonValueKind.Array)
                return p.Value.EnumerateArray().Select(e => e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText()).ToList();
            var s = Str(name);
            return string.IsNullOrEmpty(s) ? new List<string>() : s.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
        }

        public List<int> Ints(string name)
            => Strs(name).Select(x => int.TryParse(x, out var v) ? v : (int?)null).Where(v => v != null).Select(v => v.Value).ToList();
    }
}
