/*
 * View model for the reverse-text rule editor; it hands the container and rule to the base model
 * and adds no members of its own.
 */
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using FileWrangler.Engine.RenameRules.Rules.Operation;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public class RuleEditor_TextReverseModel : RuleEditorModel_Base<Rule_TextReverse>
    {
		public			RuleEditor_TextReverseModel(ICleanerContainer documentContainer, Rule_TextReverse ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        /// <summary>
        /// No extra cleanup here; disposal is handled entirely by the base model.
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
