/*
 * Used by the physical refresh to add either files (Files) or folders at the target depth
 * (Directories).
 */
namespace FileWrangler.Engine.Operation.Constants
{
  //--------------------------------------------------------
  public enum FileSystemFilter
  //--------------------------------------------------------
  {
    Files,
    Directories
  }

}
