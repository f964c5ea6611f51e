/*
 * Looks up localized strings through MvvmCross language binders, keyed by namespace and file name,
 * which default to "Quatetro" and "global". Plural lookups use a suffixed key when such an entry
 * exists. The overloads taking a dictionary then substitute %name% placeholders in the looked-up
 * text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MvvmCross.Localization;

namespace Quatetro.Services
{
    public class LangService : ILangService
    {
        /// <summary>
        /// Matches a placeholder such as %user% and captures the name between the percent signs.
        /// The name must be non-empty and contain no percent sign, so "%%" is not matched.
        /// </summary>
        readonly Regex re = new Regex(@"\%([^\%]+)\%");

        #region ILangService Implementation

        public LangService()
        {

        }

        public string GetText(string entryKey, string fileName = "global", string namespaceName = "Quatetro")
        {
            // A new binder is built on every lookup, including each probe made while choosing a
            // plural suffix.
            var iBinder = GetLanguageBinder(fileName, namespaceName);
            return iBinder.GetText(entryKey);
        }

        public string GetPlural(string entryKey, int count, string fileName = "global", string namespaceName = "Quatetro")
        {
            var suffix = Suffix_ForPlural(count, entryKey, fileName, namespaceName);
            return GetText(entryKey + suffix, fileName, namespaceName);
        }

        public string GetText(string entryKey, Dictionary<string, string> fields, string fileName = "global", string namespaceName = "Quatetro")
        {
            var result = GetText(entryKey, fileName, namespaceName);
            return Format_ForPlaceholder(result, fields);
        }

        public string GetPlural(string entryKey, int count, Dictionary<string, string> fields, string fileName = "global", string namespaceName = "Quatetro")
        {
            var result = GetPlural(entryKey, count, fileName, namespaceName);
            return Format_ForPlaceholder(result, fields);
        }

        /// <summary>
        /// Virtual, so a subclass can supply another binder.
        /// </summary>
        protected virtual IMvxLanguageBinder GetLanguageBinder(string fileName, string namespaceName)
        {
            return new MvxLanguageBinder(namespaceName, fileName);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Example: count 2 with key "dogs" probes "dogs__two" and uses it if found; otherwise it
        /// probes "dogs__other". Count 5 skips straight to "__other". If no probe succeeds, the
        /// suffix stays empty and the plain key is used.
        /// </summary>
        string Suffix_ForPlural(int count, string entryKey, string fileName, string namespaceName)
        {
            var suffix = "";
            if (count == 1 && Probe_WithSuffix(entryKey + "__one", fileName, namespaceName)) { suffix = "__one"; }
            else if (count == 2 && Probe_WithSuffix(entryKey + "__two", fileName, namespaceName)) { suffix = "__two"; }
            else if (count == 3 && Probe_WithSuffix(entryKey + "__three", fileName, namespaceName)) { suffix = "__three"; }
            else if (Probe_WithSuffix(entryKey + "__other", fileName, namespaceName)) { suffix = "__other"; }
            return suffix;
        }

        /// <summary>
        /// A lookup result that still contains the probed key is treated as a missing entry.
        /// </summary>
        bool Probe_WithSuffix(string entryKey, string fileName, string namespaceName)
            => !GetText(entryKey, fileName, namespaceName).Contains(entryKey);

        /// <summary>
        ///     Replaces %key% placeholders with the values from the dictionary
        ///     Example:
        ///         2 + 2 = %result%
        ///         Hello %user%
        ///         ....
        /// </summary>
        string Format_ForPlaceholder(string text, Dictionary<string, string> fields)
        {
            // Without a dictionary, the text is returned with its placeholders unchanged.
            if (fields == null) { return text; }
            return re.Replace(text, match =>
            {
                var key = match.Groups[1].Value;
                if (fields.ContainsKey(key))
                    return fields[key];
                return null;
            });
        }

        #endregion
    }
}
