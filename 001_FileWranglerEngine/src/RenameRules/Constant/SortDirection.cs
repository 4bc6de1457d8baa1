/*
 * Two sort directions, Ascending (0) and Descending (1).
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum SortDirection
  //--------------------------------------------------------
  {
    Ascending,
    Descending
  }
}
