/*
 * View model for a Rule_ChangeExtension that adds NewExtensionEnabled, kept in step with the
 * rule's Change property.
 */
using FileWrangler.WPFGUI.Messages;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using WelmeLio.Core.MVVM.Command;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation.ChangeExtension
{
    // Main Model
    public class RuleEditor_ChangeExtensionModel : RuleEditorModel_Base<Rule_ChangeExtension>
    {
        // Constructor
        public RuleEditor_ChangeExtensionModel(ICleanerContainer documentContainer, Rule_ChangeExtension ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }

        // Disposal
        override protected void DisposeObject()
        {
            base.DisposeObject();
        }

        #region Properties
        /// <summary>
        /// False only when Change is Remove; any other action makes it true.
        /// </summary>
        public bool NewExtensionEnabled { get { return this.Rule.Change != Engine.RenameRules.Constant.ExtensionAction.Remove; } }
        #endregion
        #region Overrides

        protected override void OnRuleChanged(string propertyName)
        {
            // NewExtensionEnabled has no setter, so a change to Change must raise its notification
            // here, or bound views keep showing the old value.
            if (propertyName == "Change")
                this.RaisePropertyChanged("NewExtensionEnabled");

            base.OnRuleChanged(propertyName);
        }
        #endregion
    }
}
