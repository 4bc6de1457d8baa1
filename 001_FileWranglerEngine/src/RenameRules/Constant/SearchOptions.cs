/*
 * Three search modes, valued 0 to 2, which form part of the grouping key when text-replace rules
 * are consolidated.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum SearchOptions
  //--------------------------------------------------------
  {
    Normal,
    Wildcard,
    RegularExpression
  }

}
