// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Extensions
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Text matching.
    /// </summary>
    public static class Search
    {
        /// <summary>
        /// True when the whole input matches the pattern, where * stands for any text and ? for one
        /// character.
        /// </summary>
        public static bool IsWildcardMatch(string strInput, string strPattern, bool bIgnoreCase)
        {
            RegexOptions roOptions = bIgnoreCase ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.None;

            return Regex.IsMatch(strInput ?? string.Empty, "^" + strPattern.WildCardToRegexString() + "$", roOptions | RegexOptions.Singleline);
        }
    }
}
