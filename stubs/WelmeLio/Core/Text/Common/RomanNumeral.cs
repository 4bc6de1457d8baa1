// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Common
{
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Roman numerals from I (1) to MMMCMXCIX (3999).
    /// </summary>
    public static class RomanNumeral
    {
        /// <summary>
        /// Matches one well-formed Roman numeral, in either case.
        /// </summary>
        public const string MatchExpression = "(?i:(?=[MDCLXVI])M{0,3}(?:CM|CD|D?C{0,3})(?:XC|XL|L?X{0,3})(?:IX|IV|V?I{0,3}))";

        private static readonly Regex _reWhole = new Regex("^" + MatchExpression + "$");
        private static readonly string[] _arrSymbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
        private static readonly uint[] _arrValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };

        public static bool IsInRange(decimal? decValue)
        {
            return decValue >= 1 && decValue <= 3999;
        }

        public static string To(uint uintValue)
        {
            StringBuilder sbResult = new StringBuilder();

            for (int intStep = 0; intStep < _arrValues.Length; intStep++)
            {
                while (uintValue >= _arrValues[intStep])
                {
                    sbResult.Append(_arrSymbols[intStep]);
                    uintValue -= _arrValues[intStep];
                }
            }

            return sbResult.ToString();
        }

        public static bool TryParse(string strText, out uint uintValue)
        {
            uintValue = 0;

            if (string.IsNullOrEmpty(strText) || !_reWhole.IsMatch(strText))
            {
                return false;
            }

            string strUpper = strText.ToUpperInvariant();

            for (int intStep = 0, intPosition = 0; intStep < _arrSymbols.Length; intStep++)
            {
                while (string.CompareOrdinal(strUpper, intPosition, _arrSymbols[intStep], 0, _arrSymbols[intStep].Length) == 0)
                {
                    uintValue += _arrValues[intStep];
                    intPosition += _arrSymbols[intStep].Length;
                }
            }

            return true;
        }

        /// <summary>
        /// The value of the numeral, or 0 when the text is not one.
        /// </summary>
        public static uint From(string strText)
        {
            TryParse(strText, out uint uintValue);
            return uintValue;
        }
    }
}
