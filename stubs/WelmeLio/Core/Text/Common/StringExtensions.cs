// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Common
{
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Text clean-up.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// "Café" gives "Cafe".
        /// </summary>
        public static string RemoveDiacritics(this string strText)
        {
            string strDecomposed = (strText ?? string.Empty).Normalize(NormalizationForm.FormD);

            return new string(strDecomposed.Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark).ToArray())
                .Normalize(NormalizationForm.FormC);
        }
    }
}
