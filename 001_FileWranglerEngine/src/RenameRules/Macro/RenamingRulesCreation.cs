/*
 * Extension for a new rule set; it returns the set unchanged.
 */
namespace FileWrangler.Engine.RenameRules.Macro
{
  public static class RenamingRulesCreation
  {
    public static RenamingRules InitialiseNew(this RenamingRules ruleSet)
    {
      return ruleSet;
    }
  }
}
