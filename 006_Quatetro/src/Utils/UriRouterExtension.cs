/*
 * Uri helpers for routing: they parse the query string into a dictionary and read the last path
 * segment as a numeric id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Quatetro.Utils
{
    public static class UriRouterExtension
    {
        public static bool HasQueryParameter(this Uri self, string key) => GetQueryParameters(self).ContainsKey(key);

        public static Dictionary<string, string> GetQueryParameters(this Uri self)
        {
            var queryDictionary = new Dictionary<string, string>();

            // Uri.Query includes the leading "?", which is trimmed from the first key.
            // "?id=5&flag" yields {"id": "5"}, and "flag" is skipped because it has no "=".
            foreach (var line in self.Query.Split('&'))
            {
                var parts = line.Split('=');
                if (parts.Length <= 1)
                    continue;

                var key = parts[0].Trim('?', ' ');
                // Only the text between the first and second "=" is kept, and no URL decoding is
                // applied.
                var value = parts[1].Trim();

                // Dictionary.Add throws ArgumentException when the same key appears twice in the
                // query.
                queryDictionary.Add(key, value);
            }

            return queryDictionary;
        }

        public static string LastPathSegment(this Uri self) => self?.Segments?.LastOrDefault();

        /// <summary>
        /// For "/items/42" the last segment is "42", which gives 42. A trailing slash ("42/"), a
        /// non-number or a null Uri makes TryParse fail and returns 0.
        /// </summary>
        public static int TryGetId(this Uri self)
        {
            int.TryParse(self.LastPathSegment(), out int id);
            return id;
        }
    }


}
