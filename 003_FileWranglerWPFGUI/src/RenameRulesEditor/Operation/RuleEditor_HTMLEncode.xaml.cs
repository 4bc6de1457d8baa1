/*
 * Code-behind for the HTML-encode rule editor. It exposes the rule through IRuleEditor by casting
 * DataContext and reading its Rule, so any other model type throws InvalidCastException.
 */
using System.Windows;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public partial class RuleEditor_HTMLEncode : IRuleEditor
    {
        public RuleEditor_HTMLEncode()
        {
            InitializeComponent();

            this.Unloaded += this.Control_Unloaded;
        }

        public RuleEditor_HTMLEncodeModel ViewModel => (RuleEditor_HTMLEncodeModel)this.DataContext;

        FileWranglerule IRuleEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.Control_Unloaded;
        }
    }
}
