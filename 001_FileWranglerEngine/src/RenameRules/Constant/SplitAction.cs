/*
 * Four split actions, Swap, Move, Copy and Delete, valued 0 to 3.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum SplitAction
  //--------------------------------------------------------
  {
    Swap,
    Move,
    Copy,
    Delete
  }
}
