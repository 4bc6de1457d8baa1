using System.Windows;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;

using System.Windows.Controls;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    /// <summary>
    /// Replace Text Operation - using a list lookup.
    /// </summary>
    public partial class RuleEditor_LookupReplace : UserControl, IRuleEditor
    {
        /// <summary>initializes a new instance of the <see cref="RuleEditor_LookupReplace"/> class.</summary>
        public RuleEditor_LookupReplace()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;

            // The colour scheme is applied only when the located service is the app's own visual
            // service; otherwise the grid keeps its default scheme.
            if (ApplicationInstance.Current.Services.Locate<IAppVisualService>() is FileWranglerAppVisualService appService)
            {
                this.gridView.ColorScheme = appService.Scheme;
            }

        }

        /// <summary>get a cast viewModel.</summary>
        public RuleEditor_LookupReplaceModel ViewModel => (RuleEditor_LookupReplaceModel)DataContext;

        /// <summary> get the rule being edited.</summary>
        FileWranglerule IRuleEditor.Rule => ViewModel.Rule;

        /// <summary>called when the control is unloading.</summary>
        /// <param name="sender">the object raising the event</param>
        /// <param name="e">the event arguments</param>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself so the control releases its subscription after the first
            // unload.
            Unloaded -= Control_Unloaded;
        }
    }
}
