/*
 * Twenty rule operators valued 0 to 19 in declaration order. Inserting a member renumbers every
 * later member, which matters wherever the numeric values are stored.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //--------------------------------------------------------
  public enum RuleTypeOperator
  //--------------------------------------------------------
  {
    ChangeExtension,
    PathNameAdd,
    DateTimeAdd,
    DateTimeReplace,
    ChangeCase,
    HtmlEncode,
    SplitUrl,
    LookupReplace,
    NumbersAdd,
    NumbersRemove,
    NumbersReplace,
    SpaceAdd,
    SpaceRemove,
    SplitName,
    TextAdd,
    TextAddRandom,
    TextPad,
    TextRemove,
    TextReplace,
    TextReverse
  }
}
