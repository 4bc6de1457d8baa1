using System;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Interface;
using FileWrangler.Engine.RenameRules.UndoAction;
using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace FileWrangler.Engine.RenameRules.Helper
{
  /// <summary>
  /// Finds the rule an undo step touched, so the caller can act on that rule.
  /// </summary>
  public static class ActionUndoExtensions
  {
    public static IRenamingRuleElement? GetElement(this IActionUndo undoAction)
    {
      if (undoAction is UndoElementProperty eleProperty)
      {
        // A property change maps to the outermost rule above the changed element.
        IRenamingRuleElement? retRuleElement = eleProperty.RuleElement.GetLastElement();

        if (retRuleElement != null)
          return retRuleElement;
      }

      if (undoAction is UndoContainerAdd eleAdded)
      {
        // Get last valid element from the collection first.
        IRenamingRuleElement? retRuleElement = eleAdded.Container.GetLastElement();

        if (retRuleElement != null)
          return retRuleElement;

        // A container with no rule element above it falls back to the item at the undo index.
        int i = eleAdded.Index;

        // if i have to use the index element instead to get one then we can bound it to the
        // bounds of the list of items.
        i = Math.Max(i, 0);
        // The index is clamped into the list. Example: index 5 in a list of 3 becomes 2, and an
        // empty list skips the lookup.
        i = Math.Min(i, eleAdded.Container.Count - 1);

        if (i >= 0)
        {
          retRuleElement = eleAdded.Container[i];

          if (retRuleElement != null)
            return retRuleElement;
        }
      }

      return null;
    }
  }
}
