/*
 * Code-behind for the message bar view: it exposes its DataContext as the host view model and adds
 * a lazily created command binding collection to the control's CommandBindings during
 * construction.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.MessageBar
{
	using System.Windows.Controls;
	using System.Windows.Input;

	public partial class MessageBarHost : UserControl
	{
		private CommandBindingCollection _commandBindings;

		public MessageBarHost()
		{
			InitializeComponent();
			this.CommandBindings.AddRange(ViewCommandBindings);
		}
		
		public MessageBarHostModel ViewModel
		{
			get { return this.DataContext as MessageBarHostModel; }
		}
		
		
		public CommandBindingCollection ViewCommandBindings
		{
			get
			{
				return _commandBindings ?? (_commandBindings = new CommandBindingCollection());
			}
		}
	}
}
