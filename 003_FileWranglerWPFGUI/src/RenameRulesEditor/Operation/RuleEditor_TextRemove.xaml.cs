/*
 * Code-behind for the remove-text rule editor: the constructor loads the XAML layout and hooks
 * Unloaded, and the IRuleEditor rule is read from the view model held in DataContext.
 */
using System;

using System.Windows;

using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using FileWrangler.Engine.RenameRules.Rules;



using FileWrangler.Engine.RenameRules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Constant;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public partial class RuleEditor_TextRemove : IRuleEditor // System.Windows.Controls.UserControl
    {
        public RuleEditor_TextRemove()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Hard cast: a DataContext of another type throws InvalidCastException; a null DataContext
        /// yields null.
        /// </summary>
        public RuleEditor_TextRemoveModel ViewModel => (RuleEditor_TextRemoveModel) DataContext;

        FileWranglerule        IRuleEditor.Rule                                      => ViewModel.Rule;

		private void Control_Unloaded(Object sender, RoutedEventArgs e)
        {
            // Self-removing, so this handler runs on the first unload only.
            Unloaded -= Control_Unloaded;
        }
    }
}
