/*
 * Extends the library's property-set undo entry with the result of GetElement on the sender. The
 * entry keeps the property name and old value, and exposes the extra reference as RuleElement.
 */
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules.Interface;

using WelmeLio.Core.ActionUndoStructure.UndoAction;

namespace FileWrangler.Engine.RenameRules.UndoAction
{
    public class UndoElementProperty : UndoPropertySet
    {
        private readonly IRenamingRuleElement _ruleElement;

        public UndoElementProperty(IRenamingRuleElement ruleContainer, string propertyName, object oldValue)
            : base(ruleContainer, propertyName, oldValue)
        {
            _ruleElement = ruleContainer.GetElement();
        }

        public IRenamingRuleElement RuleElement
        {
            get { return _ruleElement; }
        }
    }
}
