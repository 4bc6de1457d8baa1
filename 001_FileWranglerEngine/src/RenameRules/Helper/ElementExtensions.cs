/*
 * Walks the Parent chain to find an element's container, its rule element or its root. A rule
 * element is one whose parent is a container that sits directly under an IRenamingRuleRoot. Each
 * walk ends at the first such root or at a null parent.
 */
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Interface;

namespace FileWrangler.Engine.RenameRules.Helper
{
  public static class ElementExtensions
  {
    public static IRenamingRuleContainer? GetContainer(this IRenamingRuleElement ruleElement)
    {
      return ruleElement?.Parent as IRenamingRuleContainer;
    }

    /// <summary>
    /// Returns the nearest ancestor, itself included, that is a rule element, or null once a root
    /// or the end of the chain is reached.
    /// </summary>
    public static IRenamingRuleElement? GetElement(this IRenamingRuleElement ruleElement)
    {
      while (ruleElement != null && (ruleElement is IRenamingRuleRoot) == false)
      {
        if (ruleElement.IsRuleElement())
          return ruleElement;

        ruleElement = ruleElement.Parent;
      }

      return null;
    }

    /// <summary>
    /// Walks the same way but keeps overwriting the result, so it returns the rule element found
    /// closest to the root.
    /// </summary>
    public static IRenamingRuleElement? GetLastElement(this IRenamingRuleElement ruleElement)
    {
      IRenamingRuleElement? retElement = null;

      while (ruleElement != null && (ruleElement is IRenamingRuleRoot) == false)
      {
        if (ruleElement.IsRuleElement())
          retElement = ruleElement;

        ruleElement = ruleElement.Parent;
      }

      return retElement;
    }

    public static IRenamingRuleRoot? GetRootElement(this IRenamingRuleElement ruleElement)
    {
      while (ruleElement != null && (ruleElement is IRenamingRuleRoot) == false)
        ruleElement = ruleElement.Parent;

      return ruleElement as IRenamingRuleRoot;
    }

    /// <summary>
    /// Unlike GetRootElement, this climbs past roots that are not IRenamingRuleRootFull.
    /// </summary>
    public static IRenamingRuleRootFull? GetRootElementFull(this IRenamingRuleElement ruleElement)
    {
      while (ruleElement != null && (ruleElement is IRenamingRuleRootFull) == false)
        ruleElement = ruleElement.Parent;

      return ruleElement as IRenamingRuleRootFull;
    }

    public static bool IsRuleElement(this IRenamingRuleElement ruleElement)
    {
      return ruleElement?.Parent is IRenamingRuleContainer parentContainer && parentContainer.Parent is IRenamingRuleRoot;
    }

    /// <summary>
    /// With no full root above it, such as for a detached element, missingDefault is returned.
    /// </summary>
    public static bool IsLoading(this IRenamingRuleElement ruleElement, bool missingDefault)
    {
      return ruleElement.GetRootElementFull()?.Loading ?? missingDefault;
    }
  }
}
