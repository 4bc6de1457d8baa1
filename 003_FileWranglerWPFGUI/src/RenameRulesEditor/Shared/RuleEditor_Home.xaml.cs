/*
 * Pairs a code-behind control with a panel view model that implements IEditorPanel but holds no
 * rule and no state. The control only removes its own Unloaded handler when it unloads.
 */
using System.Windows;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Shared
{
    public partial class RuleEditor_Home
    {
        public RuleEditor_Home()
        {
            InitializeComponent();

            this.Unloaded += this.Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.Control_Unloaded;
        }
    }

    public class RuleEditor_HomeModel : BaseComponentViewModel, IEditorPanel
    {
        public RuleEditor_HomeModel()
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
