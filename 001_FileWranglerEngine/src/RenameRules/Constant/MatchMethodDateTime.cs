/*
 * Three date-time match methods, Unix, Auto and Manual, valued 0 to 2.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //========================================================
  public enum MatchMethodDateTime
  //========================================================
  {
    Unix,
    Auto,
    Manual
  }
}
