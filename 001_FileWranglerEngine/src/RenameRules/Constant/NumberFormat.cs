/*
 * Three number formats, Whole, Decimal and RomanNumeral, valued 0 to 2 in order.
 */
using System;

namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum NumberFormat
  //--------------------------------------------------------
  {
    Whole,
    Decimal,
    RomanNumeral
  }

}
