/*
 * Thirteen date-time format choices: twelve named formats from ShortDate (0) to Sortable (11), and
 * Custom last at 12.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum FormatDateTime
  //--------------------------------------------------------
  {
    ShortDate,
    LongDate,
    ShortTime,
    LongTime,
    GeneralShortTime,
    GeneralLongTime,
    FullShortTime,
    FullLongTime,
    MonthDay,
    YearMonth,
    Internet,
    Sortable,
    Custom
  }
}
