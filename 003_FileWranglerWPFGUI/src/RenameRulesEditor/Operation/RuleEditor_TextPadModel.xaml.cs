/*
 * View model for the padding rule editor; it forwards the container and rule to the base model and
 * adds no members.
 */
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using FileWrangler.Engine.RenameRules.Rules.Operation;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public class RuleEditor_TextPadModel : RuleEditorModel_Base<Rule_TextPad>
    {
		public			RuleEditor_TextPadModel(ICleanerContainer documentContainer, Rule_TextPad ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        /// <summary>
        /// Adds no cleanup of its own; the base model does the disposal.
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
