/*
 * View model for the random-text rule editor; it hands the container and rule to the base model
 * and adds no behaviour of its own.
 */
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using FileWrangler.Engine.RenameRules.Rules.Operation;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public class RuleEditor_TextAddRandomModel : RuleEditorModel_Base<Rule_TextAddRandom>
    {
		public			RuleEditor_TextAddRandomModel(ICleanerContainer documentContainer, Rule_TextAddRandom ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        /// <summary>
        /// No extra cleanup here; disposal is handled by the base model.
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
