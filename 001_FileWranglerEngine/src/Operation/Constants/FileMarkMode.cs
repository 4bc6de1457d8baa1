/*
 * Names three file marking modes, Manual, Selected and Changed, valued 0 to 2.
 */
namespace FileWrangler.Engine.Operation.Constants
{
  //========================================================
  public enum FileMarkMode
  //========================================================
  {
    Manual,
    Selected,
    Changed,
  }
}
