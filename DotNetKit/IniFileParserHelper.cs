using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace DotNetKit
{
    public static class IniFileParserHelper
    {
        /// <summary>
        /// Keys whose references are being expanded on this thread.
        /// </summary>
        [ThreadStatic]
        private static List<string> keysBeingRead;

        /// <summary>
        /// Returns the text after the first '=' on the last line setting key, ignoring lines
        /// containing comment markers. Returns empty when no such line exists.
        /// </summary>
        public static string ReadProperty(IFileReader reader, string key)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("IFileReader must not be null");
            }

            var matchedLine = reader.Lines().LastOrDefault(data => data.Contains("set " + key + "=") && !data.Contains("/*") && !data.Contains("//"));

            if (string.IsNullOrEmpty(matchedLine))
            {
                return string.Empty;
            }

            // Only the first %NAME% reference is replaced; names are letters and underscores only.
            Match match = Regex.Match(matchedLine, @"(%[a-zA-Z_]{1,}%)");

            if (match.Success)
            {
                string recursiveKeyExtracted = match.Groups[1].Value;
                // A self-reference such as "set A=%A%;x", or a reference back to a key being
                // expanded, such as "set A=%B%" with "set B=%A%", is returned as is, which stops
                // the recursion there.
                if (recursiveKeyExtracted.Replace("%", string.Empty) == key || (keysBeingRead != null && keysBeingRead.Contains(recursiveKeyExtracted.Replace("%", string.Empty))))
                {
                    // Splitting in two keeps any further '=' in the value.
                    return matchedLine.Split(new[] { '=' }, 2)[1];
                }

                keysBeingRead = keysBeingRead ?? new List<string>();
                keysBeingRead.Add(key);
                string data;
                try
                {
                    data = ReadProperty(reader, recursiveKeyExtracted.Replace("%", string.Empty));
                }
                finally
                {
                    keysBeingRead.Remove(key);
                }
                if (string.IsNullOrEmpty(data))
                {
                    return matchedLine.Split(new[] { '=' }, 2)[1];
                }

                // For example, with "set B=c:\x" and "set A=%B%\y", A reads as "c:\x\y".
                return matchedLine.Split(new[] { '=' }, 2)[1].Replace(recursiveKeyExtracted, data);
            }

            return matchedLine.Split(new[] { '=' }, 2)[1];
        }
    }
}
