/*
 * View model for editing a Rule_PathNameAdd; the container and rule go straight to
 * RuleEditorModel_Base, which supplies all its behaviour.
 */
using FileWrangler.WPFGUI.Messages;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using WelmeLio.Core.MVVM.Command;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation.AddPathName
{
    // Main Model
    public class RuleEditor_PathNameAddModel : RuleEditorModel_Base<Rule_PathNameAdd>
    {
        // Constructor
        public RuleEditor_PathNameAddModel(ICleanerContainer documentContainer, Rule_PathNameAdd ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }

        // Disposal
        override protected void DisposeObject()
        {
            // Adds no cleanup of its own and only forwards to the base disposal.
            base.DisposeObject();
        }
    }
}
