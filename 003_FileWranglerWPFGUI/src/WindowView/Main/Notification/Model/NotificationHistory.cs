/*
 * Bound collection of notification messages that exposes HaveMessages for binding. Each
 * OnCollectionChanged overload raises HaveMessages before passing the change on to the base class,
 * so the flag refreshes for every change reported through these overloads.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.Model
{
	using System.Collections.Specialized;

	using WelmeLio.Core.MVVM.ViewModel;

	/// <summary>
	/// History of past messages, trimmed to a fixed size by PurgeExtra.
	/// </summary>
	public class NotificationHistory : BoundCollection<NotificationMessage>
	{
		private readonly int _maxCapacity = 20;

		internal NotificationHistory()
		{ }


		public bool HaveMessages
		{
			get
			{
				if (base.Count > 0)
					return true;

				return false;
			}
		}


		public void PurgeExtra()
		{
			// Removes from the end, so the entries at the lowest indexes survive; with 23 entries,
			// the last three are removed.
			while (base.Count > _maxCapacity)
				base.RemoveAt(base.Count - 1);
		}


		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
		{
			this.RaisePropertyChanged("HaveMessages");
			base.OnCollectionChanged(changeAction);
		}
		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, NotificationMessage value, int intIndex)
		{
			this.RaisePropertyChanged("HaveMessages");
			base.OnCollectionChanged(changeAction, value, intIndex);
		}
		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, NotificationMessage value, NotificationMessage oldValue, int intIndex)
		{
			this.RaisePropertyChanged("HaveMessages");
			base.OnCollectionChanged(changeAction, value, oldValue, intIndex);
		}
		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, NotificationMessage value, int intIndex, int oldIndex)
		{
			this.RaisePropertyChanged("HaveMessages");
			base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
		}
	}
}
