// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Extensions
{
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Letter case changes.
    /// </summary>
    public static class Format
    {
        /// <summary>
        /// "the BIG dog" gives "The big dog".
        /// </summary>
        public static string CaseSentence(string strSource)
        {
            return new Regex(@"\p{L}").Replace(strSource.ToLower(), m => m.Value.ToUpper(), 1);
        }

        /// <summary>
        /// "the BIG dog" gives "The Big Dog".
        /// </summary>
        public static string CaseTitle(string strSource)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(strSource.ToLower());
        }

        /// <summary>
        /// "the BIG dog" gives "The BIG Dog": the first letter of each word is raised, the rest kept.
        /// </summary>
        public static string CaseCapitalise(string strSource)
        {
            return Regex.Replace(strSource, @"\b\p{L}", m => m.Value.ToUpper());
        }
    }
}
