/*
 * Code-behind for the split-name rule editor: the constructor loads the XAML layout and hooks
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
    public partial class RuleEditor_SplitName : IRuleEditor // System.Windows.Controls.UserControl
    {
        public RuleEditor_SplitName()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Hard cast: a DataContext of another type throws InvalidCastException, and a null
        /// DataContext yields null.
        /// </summary>
        public RuleEditor_SplitNameModel ViewModel => (RuleEditor_SplitNameModel) DataContext;

        FileWranglerule        IRuleEditor.Rule                                      => ViewModel.Rule;

		private void Control_Unloaded(Object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so it runs on the first unload only.
            Unloaded -= Control_Unloaded;
        }
    }
}
