/*
 * Two encoding kinds, Html (0) and Url (1).
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum EncodingType
  //--------------------------------------------------------
  {
    Html,
    Url
  }
}
