using System.Windows;
using System.Windows.Controls;

namespace FileWrangler.WPFGUI.WindowView.Main.Control
{
    /// <summary>
    /// Interaction logic for EditorCleanerPallete.xaml
    /// </summary>
    public partial class EditorCleanerPallete : UserControl
    {
        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public EditorCleanerPallete()
            : base()
        {
            // Loads the XAML layout; there is no other logic here.
            InitializeComponent();
        }
    }
}
