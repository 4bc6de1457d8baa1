/*
 * A rule element that also carries a Guid ID and a name.
 */
using System;

namespace FileWrangler.Engine.RenameRules.Rules.Interface
{
    public interface IRenamingRule : IRenamingRuleElement
    {
        #region Properties...
        Guid ID { get; }
        string Name { get; }
        #endregion

    }
}
