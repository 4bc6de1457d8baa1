/*
 * Abstract base for message bar item view models that keeps a reference to the owning host, so
 * items can close the bar or reach its services; disposal drops that reference.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.MessageBar
{
	using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
	using FileWrangler.WPFGUI.WindowView.Main.Notification.Interface;
	
	public abstract class MessageBarItemModel : BaseViewModel
	{
		private IMessageBarHost _messageBarHost;

		
		public MessageBarItemModel(IMessageBarHost messageBarHost)
		{
			_messageBarHost = messageBarHost;
		}
		protected override void DisposeObject()
		{
			_messageBarHost = null;
			base.DisposeObject();
		}

		public IMessageBarHost MessageBar
		{
			get { return _messageBarHost; }
		}
	}
}
