using System.Windows;

using System.Windows.Controls;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    /// <summary>
    /// A user control container that re-defines the context of multiple rules that are being edited
    /// </summary>
    public partial class RuleEditor_Multi : UserControl
    {
        /// <summary>initializes a new instance of the <see cref="RuleEditor_Multi"/> class.</summary>
        public RuleEditor_Multi()
        {
            // This container shares one view model across several rules; it does not implement
            // IRuleEditor, because there is no single rule to expose.
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        /// <summary>get a cast viewModel.</summary>
        public RuleEditor_MultiModel ViewModel => (RuleEditor_MultiModel)DataContext;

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
