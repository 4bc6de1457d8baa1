/*
 * Nine sort columns valued 0 to 8, with NotSorted as the default 0, followed by Random, name,
 * path, size and date columns.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum SortColumn
  //--------------------------------------------------------
  {
    NotSorted,
    Random,
    Name,
    Path,
    PathDepth,
    Size,
    DateModified,
    DateCreate,
    DateLastAccess
  }
}
