/*
 * Two anchors, Front (0) and End (1).
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum TextAnchor
  //--------------------------------------------------------
  {
    Front,
    End
  }
}
