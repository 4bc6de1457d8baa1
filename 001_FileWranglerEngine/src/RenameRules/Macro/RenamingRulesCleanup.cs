using FileWrangler.Engine.RenameRules.Rules;

namespace FileWrangler.Engine.RenameRules.Macro
{
  /// <summary>
  /// Tidies a rule set before it is used.
  /// </summary>
  public static class RenamingRulesCleanup
  {
    public static void CleanUp(this RenamingRules dataCleaner)
    {
      RemoveNotExecutable(dataCleaner);
    }

    private static void RemoveNotExecutable(this RenamingRules dataCleaner)
    {
      // Drops every rule whose IsExecutable is false.
      dataCleaner.Rules.Remove(rule => rule.IsExecutable == false);
    }
  }
}
