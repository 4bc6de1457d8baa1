/*
 * Editor control for a Rule_ChangeExtension; IRuleEditor.Rule reads the rule from the view model
 * held in DataContext.
 */
using System.Windows;
using System.Windows.Controls;

using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using FileWrangler.Engine.RenameRules.Rules.Operation;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation.ChangeExtension
{
    /// <summary>
    /// Interaction logic for RuleEditor_ChangeExtension.xaml
    /// </summary>
    public partial class RuleEditor_ChangeExtension : UserControl, IRuleEditor
    {
        public RuleEditor_ChangeExtension()
        {
            InitializeComponent();

            // Hookup unload
            this.Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// The cast runs on every access, so DataContext must be a RuleEditor_ChangeExtensionModel;
        /// any other type throws InvalidCastException.
        /// </summary>
        public RuleEditor_ChangeExtensionModel ViewModel { get { return (RuleEditor_ChangeExtensionModel)(this.DataContext); } }

        #region IRuleEditor Members

        Engine.RenameRules.Rules.FileWranglerule IRuleEditor.Rule
        {
            get { return this.ViewModel.Rule; }
        }

        #endregion

        /// <summary>
        /// Unsubscribes itself, so the handler runs on the first unload only.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Remove unload
            this.Unloaded -= Control_Unloaded;
        }
    }
}
