/*
 * Wraps a task tracker for binding and passes its status, message and progress through.
 * CheckChanged compares the tracker's LastChange with the value last seen. Only when they differ
 * does it raise notifications for the five bound properties and return true.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.Model
{
	using System;

	using WelmeLio.Core.Architecture.AsyncWorker;
	using WelmeLio.Core.Architecture.Interface;
	using WelmeLio.Core.Common;
	using WelmeLio.Core.MVVM.EntityRelationship.Interface;

	public class NotificationTracker : NotificationObject
	{
		private readonly ITracker _trackerWrapped;
		private DateTime? _dtLastChange; 

		internal NotificationTracker(ITracker tModel)
		{
			_trackerWrapped = tModel;
			_dtLastChange = _trackerWrapped.LastChange;
		}


		public ITracker Tracker
		{
			get { return _trackerWrapped; }
		}

		public ActionState.Status Status
		{
			get { return _trackerWrapped.Status; }
		}
		public string Message
		{
			get { return _trackerWrapped.GetStatusMessage(); }
		}

		public int TaskPosition
		{
			get
			{
				return ProgressVisible ? _trackerWrapped.TaskPosition : 0;
			}
		}
		public int TaskSize
		{
			get
			{
				return ProgressVisible ? _trackerWrapped.TaskSize : 0;
			}
		}
		public bool ProgressVisible
		{
			// Progress shows only for an active tracker with a positive size and a position not
			// past that size; at position 5 of size 4 it is hidden, and TaskPosition and TaskSize
			// then read 0.
			get { return _trackerWrapped.IsActive() && _trackerWrapped.TaskSize > 0 && !(_trackerWrapped.TaskPosition > _trackerWrapped.TaskSize); }
		}


		internal bool CheckChanged()
		{
			DateTime? dtLast = _dtLastChange;
			DateTime? dtNew = _trackerWrapped.LastChange;

			if (dtLast != dtNew)
			{
				_dtLastChange = _trackerWrapped.LastChange;

				this.RaisePropertyChanged("Status");
				this.RaisePropertyChanged("Message");
				this.RaisePropertyChanged("ProgressVisible");
				this.RaisePropertyChanged("TaskPosition");
				this.RaisePropertyChanged("TaskSize");

				return true;
			}
			return false;
		}
		
	}
}
