/*
 * String extensions for word-wrapping text at a maximum line length, stripping HTML to plain text,
 * converting between br tags and newlines, and checking a string against several substrings at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using MvvmCross;
using MvvmCross.Logging;

namespace Quatetro.Utils
{
    public static class StringHelper
    {
        /// <summary>
        /// Greedily packs the pieces split on splitChar into lines, and each piece keeps its
        /// trailing splitChar. For example, "aa bb cc" with max 5 gives "aa ", "bb ", "cc " on
        /// separate lines, with the outer whitespace trimmed. A null input throws at the length
        /// check.
        /// </summary>
        public static string SplitIntoLines(this String inputString, int maxLineLength, char splitChar)
        {
            if (inputString.Length <= maxLineLength)
                return inputString;

            var resultText = new StringBuilder();

            Queue<string> words = new Queue<string>(inputString.Split(splitChar));
            string line = "";

            while (words.Count > 0)
            {
                // A piece at least as long as the limit goes on its own line after flushing the
                // current one, so overlong words are never broken.
                if (words.Peek().Length >= maxLineLength)
                {
                    if (line != "")
                        resultText.AppendLine(line);

                    line = $"{words.Dequeue()}{splitChar}";

                    resultText.AppendLine(line);
                    line = "";
                }
                else if (line.Length + words.Peek().Length + 1 <= maxLineLength)
                {
                    line += $"{words.Dequeue()}{splitChar}";
                }
                else
                {
                    resultText.AppendLine(line);
                    line = "";
                }
            }

            if (line != "")
                resultText.AppendLine(line);

            return resultText.ToString().Trim(' ', '\n', '\r');
        }

        public static string ConvertHtmlToText(this string s)
        {
            try
            {
                // Breaks become newlines before tags are stripped; otherwise the tag regex would
                // remove them and merge lines.
                s = s.BrToNl();
                s = Regex.Replace(s, @"(?s)<!--.*?-->", ""); // remove HTML comments
                // Only &nbsp; is removed. Other entities such as &amp; stay encoded.
                s = Regex.Replace(s, @"<[^>]+>|&nbsp;", "").Trim();
                return s;
            }
            catch (Exception e)
            {
                // Any failure, such as a null input, is logged at trace level and turned into a
                // null result rather than an exception.
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace(e.StackTrace);
                return null;
            }
        }

        public static string BrToNl(this string s)
        {
            // Matches <br>, <br/> and <br /> case-sensitively; an uppercase <BR> is left for the
            // tag-stripping regex in ConvertHtmlToText.
            return Regex.Replace(s, @"<br\s?\/?>", "\n");
        }

        public static string NlToBr(this string s)
        {
            // Each \r\n, lone \r or lone \n becomes a single <br />, so Windows line endings do
            // not produce double breaks.
            return Regex.Replace(s, @"\r\n?|\n", "<br />");
        }

        /// <summary>
        /// Uses case-sensitive string.Contains; with no patterns it returns false, while
        /// ContainsAll with no patterns returns true.
        /// </summary>
        public static bool ContainsAny(this string s, params string[] patterns)
        {
            foreach (var pattern in patterns)
                if (s.Contains(pattern))
                    return true;

            return false;
        }

        public static bool ContainsAll(this string s, params string[] patterns)
        {
            foreach (var pattern in patterns)
                if (!s.Contains(pattern))
                    return false;

            return true;
        }
    }
}
