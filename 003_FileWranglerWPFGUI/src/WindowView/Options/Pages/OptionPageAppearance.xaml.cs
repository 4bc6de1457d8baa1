/*
 * Code-behind for an options page; its view model is reached through the page's DataContext.
 */
using System.Windows.Controls;

namespace FileWrangler.WPFGUI.WindowView.Options.Pages
{
    /// <summary>
    /// Interaction logic for OptionPageAppearance.xaml
    /// </summary>
    public partial class OptionPageAppearance : UserControl
    {
        public OptionPageAppearance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Casts DataContext, so it is null before a model is bound and throws InvalidCastException
        /// if another type is bound.
        /// </summary>
        public OptionPageAppearanceModel ViewModel
        {
            get => (OptionPageAppearanceModel)this.DataContext;
        }
    }
}
