/*
 * Two offset positions, Front (0) and End (1).
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum OffsetPosition
  //--------------------------------------------------------
  {
    Front,
    End
  }
}
