/*
 * Two number types, Arabic (0) and RomanNumeral (1).
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //========================================================
  public enum NumberTypes
  //========================================================
  {
    Arabic,
    RomanNumeral
  }
}
