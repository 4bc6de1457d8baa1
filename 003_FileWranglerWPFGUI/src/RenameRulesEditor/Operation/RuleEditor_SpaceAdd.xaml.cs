using System.Windows;
using FileWrangler.Engine.RenameRules.Rules;

using System.Windows.Controls;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

namespace  FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    /// <summary>
    /// Interface for the rule object that is hosting the space add rule editor.
    /// </summary>
    public partial class RuleEditor_SpaceAdd : UserControl, IRuleEditor
    {
        /// <summary>initializes a new instance of the <see cref="RuleEditor_SpaceAdd"/> class.</summary>
        public RuleEditor_SpaceAdd()
        {
            // The rule is read through the DataContext cast, so it is only valid once the view
            // model has been assigned.
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        /// <summary>get a cast viewModel.</summary>
        public RuleEditor_SpaceAddModel ViewModel => (RuleEditor_SpaceAddModel)DataContext;

        /// <summary> get the rule being edited.</summary>
        FileWranglerule IRuleEditor.Rule => ViewModel.Rule;

        /// <summary>called when the control is unloading.</summary>
        /// <param name="sender">the object raising the event</param>
        /// <param name="e">the event arguments</param>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself after the first unload.
            Unloaded -= Control_Unloaded;
        }
    }
}
