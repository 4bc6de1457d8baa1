/*
 * Three extension actions, Set, SetIfEmpty and Remove, valued 0 to 2.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum ExtensionAction
  //--------------------------------------------------------
  {
    Set,
    SetIfEmpty,
    Remove
  }
}
