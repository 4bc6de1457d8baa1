/*
 * Code-behind for the new-version message bar item: it exposes its DataContext as
 * MessageBarItem_NewVersionModel and adds a lazily created command binding collection to the
 * control's CommandBindings during construction.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.MessageBarItems
{
	using System.Windows.Controls;
	using System.Windows.Input;

	public partial class MessageBarItem_NewVersion : UserControl
	{
		private CommandBindingCollection _commandBindings;

		public MessageBarItem_NewVersion()
		{
			InitializeComponent();
			this.CommandBindings.AddRange(ViewCommandBindings);
		}

		public MessageBarItem_NewVersionModel ViewModel
		{
			get { return this.DataContext as MessageBarItem_NewVersionModel; }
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
