/*
 * Five date sources, valued 0 to 4: local and UTC system time, then the file's created, modified
 * and last-accessed times.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //========================================================
  public enum DateSource
  //========================================================
  {
    SystemTime,
    SystemTimeUTC,
    FileCreated,
    FileModified,
    FileLastAccessed,
  }
}
