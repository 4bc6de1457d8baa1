/*
 * Code-behind for the search-and-replace rule editor: the constructor loads the XAML layout and
 * hooks Loaded and Unloaded, and the IRuleEditor rule comes from the view model in DataContext. It
 * also implements IFocusableElement, so a caller can move keyboard focus into the search box on
 * demand.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using FileWrangler.Engine.RenameRules.Rules;

using WelmeLio.Core.WPFGUI.Extensions.Interface;



using FileWrangler.Engine.RenameRules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Constant;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public partial class RuleEditor_TextReplace : IRuleEditor, IFocusableElement // System.Windows.Controls.UserControl
    {
        public RuleEditor_TextReplace()
        {
            InitializeComponent();

            Loaded += Control_Loaded;

            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Hard cast: a DataContext of another type throws InvalidCastException; a null DataContext
        /// yields null.
        /// </summary>
        public RuleEditor_TextReplaceModel ViewModel => (RuleEditor_TextReplaceModel) DataContext;

        FileWranglerule        IRuleEditor.Rule                                      => ViewModel.Rule;

        /// <summary>
        /// Selects all text before focusing, so whatever the user types next replaces the whole
        /// existing search string.
        /// </summary>
        void IFocusableElement.UpdateFocus()
        {
            searchText.SelectAll();

            searchText.Focus();
        }

        private void Control_Loaded(Object sender, RoutedEventArgs e)
        {
        }

		private void Control_Unloaded(Object sender, RoutedEventArgs e)
        {
            // Both handlers are detached on the first unload, so a control that is loaded again
            // gets neither.
            Loaded -= Control_Loaded;

            Unloaded -= Control_Unloaded;
        }
    }
}
