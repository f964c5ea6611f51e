using Joker.Utils;
using MvvmCross.Localization;
using System;
using System.Collections.Generic;

namespace Quatetro.Utils
{
    /// <summary>
    /// Conversions of the web service's dates, which are Unix times in seconds.
    /// </summary>
    public static class DateTimeExtensionMethods
    {
        /// <summary>
        /// Local time of a Unix time in seconds; 0 gives the epoch in local time.
        /// </summary>
        public static DateTime FromUnixTimeToLocal(this long unixTime)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
        }

        /// <summary>
        /// Time elapsed since the Unix time, as text from the binder: "time_just_now" under a
        /// minute (and for future times), else "time_minutes_ago", "time_hours_ago",
        /// "time_days_ago", "time_months_ago" (30 days) or "time_years_ago" (365 days), each with
        /// %count% replaced by the whole number and the plural suffixes of
        /// LanguageExtensions.GetPlural ("__one", "__other", ...). Example: 3 hours ago gives
        /// "time_hours_ago__other" or "time_hours_ago" with %count% = 3.
        /// </summary>
        public static string FromUnixToStringDiff(this long unixTime, IMvxLanguageBinder textSource)
        {
            TimeSpan elapsed = DateTime.Now - unixTime.FromUnixTimeToLocal();

            if (elapsed.TotalMinutes < 1)
            {
                return textSource.GetText("time_just_now");
            }

            if (elapsed.TotalHours < 1)
            {
                return Count(textSource, "time_minutes_ago", (int)elapsed.TotalMinutes);
            }

            if (elapsed.TotalDays < 1)
            {
                return Count(textSource, "time_hours_ago", (int)elapsed.TotalHours);
            }

            if (elapsed.TotalDays < 30)
            {
                return Count(textSource, "time_days_ago", (int)elapsed.TotalDays);
            }

            if (elapsed.TotalDays < 365)
            {
                return Count(textSource, "time_months_ago", (int)(elapsed.TotalDays / 30));
            }

            return Count(textSource, "time_years_ago", (int)(elapsed.TotalDays / 365));
        }

        static string Count(IMvxLanguageBinder textSource, string key, int count)
        {
            return textSource.GetPlural(key, count, new Dictionary<string, string> { { "count", count.ToString() } });
        }
    }
}
