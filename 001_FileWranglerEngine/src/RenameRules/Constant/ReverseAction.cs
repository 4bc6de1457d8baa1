/*
 * Three reverse actions, All, Front and End, valued 0 to 2.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum ReverseAction
  //--------------------------------------------------------
  {
    All,
    Front,
    End
  }
}
