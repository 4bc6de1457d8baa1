/*
 * Sort direction with two values, Ascending (0) and Descending (1).
 */
namespace FileWrangler.Engine.Operation.Sorting.Constant
{
  //--------------------------------------------------------
  public enum Direction
  //--------------------------------------------------------
  {
    Ascending,
    Descending
  }
}
