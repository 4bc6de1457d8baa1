/*
 * Shortcuts that build a RenamingExecutor from one rule set or from a sequence of rule sets by
 * passing them to its constructor.
 */
using System.Collections.Generic;
using FileWrangler.Engine.RenameRules.Rules;

namespace FileWrangler.Engine.RenameRules.Helper
{
  public static class RenamingRulesExtensions
  {
    public static RenamingExecutor CreateExecutor(this RenamingRules ruleSet)
    {
      return new RenamingExecutor(ruleSet);
    }

    public static RenamingExecutor CreateExecutor(this IEnumerable<RenamingRules> ruleSets)
    {
      return new RenamingExecutor(ruleSets);
    }
  }
}
