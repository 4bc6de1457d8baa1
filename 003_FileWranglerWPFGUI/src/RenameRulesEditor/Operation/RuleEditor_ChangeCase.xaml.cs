/*
 * Pairs the change-case rule editor control with a view model that adds nothing to the shared
 * base. The control exposes the rule through IRuleEditor by reading it from the model set as its
 * DataContext.
 */
using System.Windows;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public partial class RuleEditor_ChangeCase : IRuleEditor
    {
        public RuleEditor_ChangeCase()
        {
            InitializeComponent();

            this.Unloaded += this.Control_Unloaded;
        }

        /// <summary>
        /// Casts DataContext, so binding any other model type throws InvalidCastException, and the
        /// property is null before a model is set.
        /// </summary>
        public RuleEditor_ChangeCaseModel ViewModel => (RuleEditor_ChangeCaseModel)this.DataContext;

        FileWranglerule IRuleEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.Control_Unloaded;
        }
    }

    public class RuleEditor_ChangeCaseModel : RuleEditorModel_Base<Rule_ChangeCase>
    {
        public RuleEditor_ChangeCaseModel(ICleanerContainer documentContainer, Rule_ChangeCase ruleEdit)
        : base(documentContainer, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
