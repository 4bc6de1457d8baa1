/*
 * View model for the remove-text rule editor; it passes the container and rule to the base model
 * and adds no behaviour of its own.
 */
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using FileWrangler.Engine.RenameRules.Rules.Operation;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public class RuleEditor_TextRemoveModel : RuleEditorModel_Base<Rule_TextRemove>
    {
		public			RuleEditor_TextRemoveModel(ICleanerContainer documentContainer, Rule_TextRemove ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        /// <summary>
        /// No cleanup of its own; disposal is left to the base model.
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
