/*
 * Holds two shared integer constants, MAX_LITE_FILES (75) and MAX_PATH (260). As const fields,
 * their values are compiled into every caller that uses them.
 */
using FileWrangler.Engine.Operation.FileTags;

namespace FileWrangler.Engine.Constant
{
  //========================================================
  public class GlobalConstants
  //========================================================
  {
    //--------------------------------------------------------
    public GlobalConstants()
    //--------------------------------------------------------
    {

    }

    public const int MAX_LITE_FILES = 75;

    /// <summary>
    /// http://msdn.microsoft.com/en-gb/library/aa365247.aspx
    /// </summary>
    public const int MAX_PATH = 260;

  }
}
