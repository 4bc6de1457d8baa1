/*
 * Holds the live notification messages and task trackers as observable collections, with flags
 * saying whether anything should show and sweep methods that remove entries in place. Each sweep
 * walks by index and moves forward only when it keeps an entry, so a removal never skips the item
 * that slides into the freed slot.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.Model
{
	using System;
	using System.Collections.ObjectModel;

	using WelmeLio.Core.Architecture.Interface;
	using WelmeLio.Core.Common;
	using WelmeLio.Core.MVVM.EntityRelationship.Interface;

	public class NotificationCollection : NotificationObject
	{
		private readonly ObservableCollection<NotificationMessage> _messageCollection = new ObservableCollection<NotificationMessage>();
		private readonly ObservableCollection<NotificationTracker> _trackerCollection = new ObservableCollection<NotificationTracker>();

		internal NotificationCollection()
		{ }

		public ObservableCollection<NotificationMessage> Messages
		{
			get { return _messageCollection; }
		}

		public ObservableCollection<NotificationTracker> Trackers
		{
			get { return _trackerCollection; }
		}


		public bool HaveTasks
		{
			get
			{
				if (_trackerCollection.Count > 0)
					return true;

				return false;
			}
		}

		public bool ShowNotifications
		{
			get
			{
				if (_trackerCollection.Count > 0)
					return true;

				if (_messageCollection.Count > 0)
					return true;

				return false;
			}
		}


		public void PurgeOldMessages(			
			int normalAge,
			int warningAge)
		{
			int intPosition = 0;
			while (intPosition < _messageCollection.Count)
			{
				// ShouldPurge also marks an expired message invisible, so the message is dropped
				// on this same pass.
				if (_messageCollection[intPosition].ShouldPurge(normalAge, warningAge))
				{
					_messageCollection.RemoveAt(intPosition);
				}
				else
				{
					intPosition++;
				}
			}
		}

		public void RemoveMessageTags(string uniqueTag)
		{
			// A null or empty tag removes nothing, so untagged messages, whose tag is null, are
			// never matched.
			if (string.IsNullOrEmpty(uniqueTag)) return;

			int intPosition = 0;
			while (intPosition < _messageCollection.Count)
			{
				if (string.Equals(_messageCollection[intPosition].UniqueTag, uniqueTag))
				{
					_messageCollection.RemoveAt(intPosition);
				}
				else
				{
					intPosition++;
				}
			}
		}

		public void PurgeOldTasks(int intOldAge)
		{
			int intPosition = 0;
			while (intPosition < _trackerCollection.Count)
			{
				ITracker tModel = _trackerCollection[intPosition].Tracker;

				// Cancelled trackers are always removed. Completed trackers are removed at once if
				// successful, otherwise only when their age exceeds intOldAge. With intOldAge 30,
				// a failed tracker of age 31 goes and one of age 30 stays.
				if (tModel.IsCancelled() || (tModel.IsCompleted() && (tModel.IsSucessful() || tModel.Age > intOldAge)))
				{
					_trackerCollection.RemoveAt(intPosition);
				}
				else
				{
					// Each kept tracker gets a change check, so this sweep also refreshes its
					// bound properties.
					_trackerCollection[intPosition].CheckChanged();
					intPosition++;
				}
			}
		}
	}
}
