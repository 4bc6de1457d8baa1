/*
 * Code-behind for the network options page: it loads its XAML and exposes its DataContext
 * hard-cast to OptionPageNetworkModel.
 */
using System.Windows.Controls;

namespace FileWrangler.WPFGUI.WindowView.Options.Pages
{
	/// <summary>
	/// Interaction logic for OptionPageNetwork.xaml
	/// </summary>
	public partial class OptionPageNetwork : UserControl
	{
		public OptionPageNetwork()
		{
			InitializeComponent();
		}

		public OptionPageNetworkModel ViewModel => (OptionPageNetworkModel)DataContext;
	}
}
