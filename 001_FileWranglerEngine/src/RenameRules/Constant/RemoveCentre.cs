/*
 * Three choices, Remove, Collapse and Leave, valued 0 to 2.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum RemoveCentre
  //--------------------------------------------------------
  {
    Remove,
    Collapse,
    Leave
  }
}
