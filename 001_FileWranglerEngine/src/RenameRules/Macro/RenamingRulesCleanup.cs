/*
 * Trims a rule set in place: CleanUp removes every rule whose IsExecutable is false.
 */
using FileWrangler.Engine.RenameRules.Rules;

namespace FileWrangler.Engine.RenameRules.Macro
{
  public static class RenamingRulesCleanup
  {
    public static void CleanUp(this RenamingRules ruleSet)
    {
      RemoveNotExecutable(ruleSet);
    }

    private static void RemoveNotExecutable(this RenamingRules ruleSet)
    {
      ruleSet.Rules.Remove(rule => rule.IsExecutable == false);
    }
  }
}
