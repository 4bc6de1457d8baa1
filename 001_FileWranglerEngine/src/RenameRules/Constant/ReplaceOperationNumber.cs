/*
 * Six number operations, valued 0 to 5: the four date-time operations plus Multiply and Divide.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //========================================================
  public enum ReplaceOperationNumber
  //========================================================
  {
    KeepMatch,
    Replace,
    Add,
    Subtract,
    Multiply,
    Divide
  }
}
