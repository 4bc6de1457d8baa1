/*
 * Five removal modes, valued 0 to 4: three Keep variants followed by RemoveFromFront and
 * RemoveFromEnd.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum TextAnchorRemove
  //--------------------------------------------------------
  {
    KeepTruncate,
    KeepSectionFront,
    KeepSectionEnd,
    RemoveFromFront,
    RemoveFromEnd
  }

}
