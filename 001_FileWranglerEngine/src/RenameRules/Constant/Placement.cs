/*
 * Three placements, Before, After and Around, valued 0 to 2.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum Placement
  //--------------------------------------------------------
  {
    Before,
    After,
    Around
  }
}
