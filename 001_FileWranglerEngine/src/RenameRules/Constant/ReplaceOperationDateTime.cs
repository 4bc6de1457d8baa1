/*
 * Four date-time operations, KeepMatch, Replace, Add and Subtract, valued 0 to 3.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum ReplaceOperationDateTime
  //--------------------------------------------------------
  {
    KeepMatch,
    Replace,
    Add,
    Subtract
  }
}
