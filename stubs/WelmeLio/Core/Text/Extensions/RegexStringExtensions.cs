// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Extensions
{
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Turning typed text into regular expression parts.
    /// </summary>
    public static class RegexStringExtensions
    {
        public static string EscapeRegex(this string strText)
        {
            return Regex.Escape(strText ?? string.Empty);
        }

        /// <summary>
        /// Makes the text a literal replacement: each $ is doubled.
        /// </summary>
        public static string EscapeRegexReplace(this string strText)
        {
            return (strText ?? string.Empty).Replace("$", "$$");
        }

        /// <summary>
        /// "*" stands for any text and "?" for one character; everything else is literal.
        /// </summary>
        public static string WildCardToRegexString(this string strPattern)
        {
            StringBuilder sbRegex = new StringBuilder();

            foreach (char chPattern in strPattern ?? string.Empty)
            {
                switch (chPattern)
                {
                    case '*':
                        sbRegex.Append(".*");
                        break;
                    case '?':
                        sbRegex.Append('.');
                        break;
                    default:
                        sbRegex.Append(Regex.Escape(chPattern.ToString()));
                        break;
                }
            }

            return sbRegex.ToString();
        }

        /// <summary>
        /// Turns the escapes that can be typed (\t, \n, \r, \\) into the characters they stand for.
        /// </summary>
        public static string UnescapeRegexTypeable(this string strText)
        {
            return Regex.Replace(strText ?? string.Empty, @"\\[\\tnr]", m => m.Value[1] switch
            {
                't' => "\t",
                'n' => "\n",
                'r' => "\r",
                _ => "\\",
            });
        }
    }
}
