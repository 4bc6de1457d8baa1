/*
 * View model for the add-text rule editor; it passes the container and rule to the base model and
 * adds no members of its own.
 */
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using FileWrangler.Engine.RenameRules.Rules.Operation;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public class RuleEditor_TextAddModel : RuleEditorModel_Base<Rule_TextAdd>
    {
		public			RuleEditor_TextAddModel(ICleanerContainer documentContainer, Rule_TextAdd ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        /// <summary>
        /// Adds no cleanup of its own; disposal is left to the base model.
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
