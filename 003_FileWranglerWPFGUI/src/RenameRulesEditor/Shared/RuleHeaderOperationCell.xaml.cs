/*
 * The only logic removes the Unloaded handler the first time the control unloads, and nothing
 * attaches it again on a later load.
 */
using System.Windows;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Shared
{
    public partial class RuleHeaderOperationCell
    {
        public RuleHeaderOperationCell()
        {
            InitializeComponent();

            this.Unloaded += this.Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.Control_Unloaded;
        }
    }
}
