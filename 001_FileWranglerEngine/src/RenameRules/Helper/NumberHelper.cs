/*
 * Converts between text and decimal values for whole, decimal and Roman numeral formats.
 * GetNumberMatchExpression builds a regex fragment that finds such a number in text. ParseNumber
 * turns the found text into a decimal, and FormatNumber writes a value back in the chosen format
 * and culture.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using FileWrangler.Engine.RenameRules.Constant;
using WelmeLio.Core.Text.Common;

namespace FileWrangler.Engine.RenameRules.Helper
{
  public static class NumberHelper
  {
    /// <summary>
    /// Decimal needs digits on both sides of the culture's separator: in en-US the pattern is
    /// \d+\.\d+, so "12" alone does not match. Roman numerals are bounded by \b at both ends.
    /// </summary>
    public static string GetNumberMatchExpression(NumberFormat numberFormat, CultureInfo cultureInfo)
    {
      var sbExpress = new StringBuilder();

      switch (numberFormat)
      {
        case NumberFormat.Whole:
          sbExpress.Append(@"\d+");
          break;

        case NumberFormat.Decimal:
          sbExpress.Append(@"\d+");
          sbExpress.Append(Regex.Escape(cultureInfo.NumberFormat.NumberDecimalSeparator));
          sbExpress.Append(@"\d+");
          break;

        case NumberFormat.RomanNumeral:
          sbExpress.Append(@"\b");
          sbExpress.Append(RomanNumeral.MatchExpression);
          sbExpress.Append(@"\b");
          break;
      }

      return sbExpress.ToString();
    }

    /// <summary>
    /// A culture-aware decimal is tried first, so a sign and thousands separators are accepted:
    /// "1,234.5" in en-US gives 1234.5. Only when that fails is the text read as a Roman numeral.
    /// </summary>
    public static decimal? ParseNumber(CultureInfo cultureInfo, string strNumber)
    {
      if (decimal.TryParse(strNumber, NumberStyles.Number, cultureInfo, out decimal decResult))
        return decResult;

      if (RomanNumeral.TryParse(strNumber, out uint rResult))
        return rResult;

      return null;
    }

    /// <summary>
    /// Parses only as the given format, with no fallback: Whole uses NumberStyles.Integer, so
    /// "12.5" gives null.
    /// </summary>
    public static decimal? ParseNumber(NumberFormat numberFormat, CultureInfo cultureInfo, string strNumber)
    {
      // lets try each type first. if we do not have a conversion then these will skip this
      switch (numberFormat)
      {
        case NumberFormat.Whole:
          if (decimal.TryParse(strNumber, NumberStyles.Integer, cultureInfo, out decimal decWholeResult))
            return decWholeResult;
          break;

        case NumberFormat.Decimal:
          if (decimal.TryParse(strNumber, NumberStyles.Number, cultureInfo, out decimal decResult))
            return decResult;
          break;

        case NumberFormat.RomanNumeral:
          if (RomanNumeral.TryParse(strNumber, out uint rResult))
            return rResult;
          break;
      }

      return null;
    }

    public static string FormatNumber(NumberFormat numberFormat, CultureInfo cultureInfo, decimal? decNumber)
    {
      if (decNumber != null)
      {
        switch (numberFormat)
        {
          // The cast truncates toward zero, so 3.7 gives "3" and -3.7 gives "-3"; a value outside
          // the int range throws OverflowException.
          case NumberFormat.Whole:
            return ((int)decNumber.GetValueOrDefault()).ToString(cultureInfo);

          case NumberFormat.Decimal:
            return decNumber.GetValueOrDefault().ToString(cultureInfo);

          // A null value, a Roman value out of range or an unknown format all give an empty
          // string.
          case NumberFormat.RomanNumeral:
            if (RomanNumeral.IsInRange(decNumber))
              return RomanNumeral.To((uint)decNumber.GetValueOrDefault());
            break;
        }
      }

      return string.Empty;
    }
  }
}
