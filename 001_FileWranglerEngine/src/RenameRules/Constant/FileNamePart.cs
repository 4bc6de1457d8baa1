/*
 * Four file-name parts, FileName, Extension, Combined and Each, valued 0 to 3.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum FileNamePart
  //--------------------------------------------------------
  {
    FileName,
    Extension,
    Combined,
    Each,
  }
}
