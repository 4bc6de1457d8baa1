/*
 * Two padding sides, Front (0) and End (1).
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum PadAction
  //--------------------------------------------------------
  {
    Front,
    End
  }
}
