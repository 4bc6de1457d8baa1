/*
 * Three number replace targets, Number, Offset and All, valued 0 to 2.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum ReplaceMatchNumber
  //--------------------------------------------------------
  {
    Number,
    Offset,
    All
  }
}
