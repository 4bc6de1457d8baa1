/*
 * Six character classes, from Numbers to SpecificCharacters, valued 0 to 5 in declaration order.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
  //========================================================
  public enum CharacterClass
  //========================================================
  {
    Numbers,
    CapitalLetters,
    LowerLetters,
    Letters,
    Punctuation,
    SpecificCharacters
  }
}
