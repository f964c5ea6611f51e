/*
 * Adds plural selection and %name% placeholder filling to MvvmCross language binders. GetPlural
 * picks a suffixed key by probing which variants exist, and the overloads with fields run the
 * looked-up text through a regex replace.
 */
using MvvmCross.Localization;

namespace Joker.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public static class LanguageExtensions
    {
        public static string GetPlural(this IMvxLanguageBinder LangBinder, string entryKey, int count)
        {
            // Example: count 2 with entries key__two and key__other reads key__two; count 5 reads
            // key__other; with neither entry present it reads key itself.
            var Suffix = Suffix_ForPlural(LangBinder, count, entryKey);

            return LangBinder.GetText($"{entryKey}{Suffix}");
        }

        public static string GetText(this IMvxLanguageBinder LangBinder, string entryKey, Dictionary<string,string> fields)
        {
            string rawText = LangBinder.GetText(entryKey);

            return Format_ForPlaceholder(LangBinder, rawText, fields);
        }

        public static string GetPlural(this IMvxLanguageBinder LangBinder, string entryKey, int count, Dictionary<string,string> fields)
        {
            string rawText = LangBinder.GetPlural(entryKey, count);

            return Format_ForPlaceholder(LangBinder, rawText, fields);
        }

        
        
        
        
        // Helper

        static string Suffix_ForPlural(IMvxLanguageBinder LangBinder, int count, string entryKey)
        {
            string suffix = "";
            // Counts other than 1, 2 and 3, including 0 and negatives, fall through to __other, as
            // do counts whose specific entry is missing.
            if (count == 1 && Probe_WithSuffix(LangBinder, $"{entryKey}__one"))
            {
                suffix = "__one";
            }

            else if (count == 2 && Probe_WithSuffix(LangBinder, $"{entryKey}__two"))
            {
                suffix = "__two";
            }

            else if (count == 3 && Probe_WithSuffix(LangBinder, $"{entryKey}__three"))
            {
                suffix = "__three";
            }

            else if (Probe_WithSuffix(LangBinder, $"{entryKey}__other"))
            {
                suffix = "__other";
            }

            return suffix;
        }

        // Dirty, dirty code, but do not know another way to test if key is available, since no function available from language binder
        static bool Probe_WithSuffix(IMvxLanguageBinder LangBinder, string entryKey)
        {
            // Treats any result that still contains the key text as a missing entry.
            return !LangBinder.GetText(entryKey).Contains(entryKey);
        }

        /// <summary>
        /// Matches % around one or more non-% characters, so %% alone matches nothing.
        /// </summary>
        static readonly Regex re = new Regex(@"\%([^\%]+)\%");

        static string Format_ForPlaceholder(IMvxLanguageBinder LangBinder, string text, Dictionary<string,string> fields)
        {
            // Without fields the placeholders stay as written.
            if (fields == null)
            {
                return text;
            }

            // Example: "%count% files" with count mapped to "3" becomes "3 files".
            return re.Replace(text, match =>
                {
                    var label = match.Groups[1].Value;

                    return fields.ContainsKey(label) ? fields[label] : null;
                });
        }
    }
}
