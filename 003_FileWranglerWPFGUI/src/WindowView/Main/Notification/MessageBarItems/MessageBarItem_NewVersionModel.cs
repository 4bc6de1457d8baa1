/*
 * View model for the new-version message bar item, reflecting the state of the application's
 * update service. A 150 ms dispatcher timer polls the service. Only when the service's
 * LastStateChange differs from the last value seen does it copy the current state and recompute
 * the status text and which options show. Any state outside the four handled ones closes the bar.
 * The commands hand off to the update service, the window manager or the mediator, and three of
 * them close the bar afterwards.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.MessageBarItems
{
	using System;
	using System.Windows.Threading;

	using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages;
	using WelmeLio.ApplicationCore.WPF.EntityRelationship;
	using WelmeLio.ApplicationCore.WPF.Interfaces;
	using WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant;
	using WelmeLio.ApplicationCore.WPF.UpdateManagment.Helper;
	using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;
	using WelmeLio.Core.Architecture.EntityRelationship;
	using WelmeLio.Core.MVVM.Helper;
	using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
	using WelmeLio.Core.WPFGUI.Messages;

	using FileWrangler.WPFGUI.WindowView.Main.Notification.Interface;
	using FileWrangler.WPFGUI.WindowView.Main.Notification.MessageBar;
	using FileWrangler.WPFGUI.Contract;

	public class MessageBarItem_NewVersionModel : MessageBarItemModel, IMessageBarItem
	{
		private IAppUpdateService _appUpdateService;
		private UpdateStateModel _updateState;

		private bool _showDownload;
		private bool _showInstall;

		private RelayCommand _relayCmdDownloadBack;
		private RelayCommand _relayCmdDownloadNow;
		private RelayCommand _relayCmdInstallClose;
		private RelayCommand _relayCmdInstallNow;
		private RelayCommand _relayCmdViewHistory;
		private RelayCommand _relayCmdViewDownload;

		private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
		private DateTime _lastUpdateChange = DateTime.MinValue;
		private string _updateStateMessage = string.Empty;


		public MessageBarItem_NewVersionModel(IMessageBarHost messageBarHost)
			: base(messageBarHost)
		{
			// This field may be null. The timer tick and the download and install commands all
			// check it first, so the item does nothing without an update service.
			_appUpdateService = ApplicationInstance.Current.Services.TryLocate<IAppUpdateService>();

			_timerUpdate.Tick += _timerUpdate_Tick;
			_timerUpdate.Interval = TimeSpan.FromMilliseconds(150);
			// The timer starts right away, and _lastUpdateChange starts at DateTime.MinValue, so
			// the first tick applies any state stamped with another time.
			_timerUpdate.IsEnabled = true;
		}
		protected override void DisposeObject()
		{
			// Unhooking and stopping the timer keeps ticks from reaching this item after the host
			// disposes it.
			_timerUpdate.Tick -= _timerUpdate_Tick;
			_timerUpdate.IsEnabled = false;

			_appUpdateService = null;

			base.DisposeObject();
		}


		public string UpdateStatus
		{
			get { return _updateStateMessage; }
			set { this.SetAndNotify(ref _updateStateMessage, value, "UpdateStatus"); }
		}

		/// <summary>
		/// This value depends on both flags, so the ShowDownload and ShowInstall setters raise its
		/// notification whenever either one actually changes.
		/// </summary>
		public bool ShowOptions
		{
			get
			{
				return _showDownload || _showInstall;
			}
		}
		public bool ShowDownload
		{
			get
			{
				return _showDownload;
			}
			set
			{
				if (this.SetAndNotify(ref _showDownload, value, "ShowDownload"))
				{
					this.RaisePropertyChanged("ShowOptions");
				}
			}
		}
		public bool ShowInstall
		{
			get
			{
				return _showInstall;
			}
			set
			{
				if (this.SetAndNotify(ref _showInstall, value, "ShowInstall"))
				{
					this.RaisePropertyChanged("ShowOptions");
				}
			}
		}

		public RelayCommand CommandDownloadBack
		{
			get { return _relayCmdDownloadBack ?? (_relayCmdDownloadBack = new RelayCommand(ActionDownloadBack, CanDownloadBack)); }
		}
		public RelayCommand CommandDownloadNow
		{
			get { return _relayCmdDownloadNow ?? (_relayCmdDownloadNow = new RelayCommand(ActionDownloadNow, CanDownloadNow)); }
		}
		public RelayCommand CommandInstallClose
		{
			get { return _relayCmdInstallClose ?? (_relayCmdInstallClose = new RelayCommand(ActionInstallClose, CanInstallClose)); }
		}
		public RelayCommand CommandInstallNow
		{
			get { return _relayCmdInstallNow ?? (_relayCmdInstallNow = new RelayCommand(ActionInstallNow, CanInstallNow)); }
		}
		public RelayCommand CommandViewHistory
		{
			get { return _relayCmdViewHistory ?? (_relayCmdViewHistory = new RelayCommand(ActionViewHistory)); }
		}
		public RelayCommand CommandViewDownload
		{
			get { return _relayCmdViewDownload ?? (_relayCmdViewDownload = new RelayCommand(ActionViewDownload)); }
		}


		private void ActionDownloadBack(object objParam)
		{
			if (_appUpdateService == null) return;
			_appUpdateService.StartCheck();
			// Starts a new update check through the service and then dismisses the bar.
			MessageBar.CloseMessageBar();
		}
		private bool CanDownloadBack(object obj)
		{
			return _appUpdateService != null;
		}
		private void ActionDownloadNow(object objParam)
		{
			if (_appUpdateService == null) return;
			// Sends MsgShowCheckVersion through SendMessageBubbleOne instead of calling the
			// service directly; unlike the other update commands, this one leaves the bar open.
			this.SendMessageBubbleOne(new MsgShowCheckVersion(), true);
		}
		private bool CanDownloadNow(object obj)
		{
			return _appUpdateService != null;
		}

		private void ActionInstallClose(object objParam)
		{
			if (_appUpdateService == null) return;
			_appUpdateService.InstallOnClose = true;
			MessageBar.CloseMessageBar();
		}
		private bool CanInstallClose(object obj)
		{
			return _appUpdateService != null;
		}
		private void ActionInstallNow(object objParam)
		{
			if (_appUpdateService == null) return;
			var winManager = ApplicationInstance.Current.Services.Locate<IFileWranglerWindowManagerService>();
			// The flag is set before the windows close, so it is already in place when they do.
			_appUpdateService.InstallOnClose = true;
			
			if(winManager != null)
				winManager.CloseAllWindows();
			
			MessageBar.CloseMessageBar();
		}
		private bool CanInstallNow(object obj)
		{
			return _appUpdateService != null;
		}

		private void ActionViewHistory(object objParam)
		{
			// These link commands have no can-execute check; without a primary license, nothing is
			// sent.
			var license = MessageBar.AppLicenses.PrimaryLicense;
			if (license != null)
			{
				ApplicationInstance.Current.Mediator.SendOne(this, new MsgOpenLink(license.HistoryURL));
			}
		}
		private void ActionViewDownload(object objParam)
		{
			var license = MessageBar.AppLicenses.PrimaryLicense;
			if (license != null)
			{
				ApplicationInstance.Current.Mediator.SendOne(this, new MsgOpenLink(license.DownloadURL));
			}
		}


		private void _timerUpdate_Tick(object sender, EventArgs e)
		{
			if (_appUpdateService == null) return;

			// Comparing timestamps rather than states means the view refreshes only when the
			// service reports a change, not on every tick.
			if (_appUpdateService.LastStateChange != _lastUpdateChange)
			{
				_lastUpdateChange = _appUpdateService.LastStateChange;
				_updateState = _appUpdateService.CurrentState;

				UpdateUpdateStatus();
			}
		}
		private void UpdateUpdateStatus()
		{
			bool blShow = false;
			bool blShowDownload = false;
			bool blShowInstall = false;

			// A null state leaves every flag false, which closes the bar below.
			if (_updateState != null)
			{
				switch (_updateState.UpdateState)
				{
					// The failed and retry states show the status text with no options,
					// AttemptingDownload adds the download actions, and InstallDownload adds the
					// install actions.
					case UpdateState.DownloadFailed:
						blShow = true;
						break;

					case UpdateState.DownloadRetry:
						blShow = true;
						break;

					case UpdateState.AttemptingDownload:
						blShow = true;
						blShowDownload = true;
						break;

					case UpdateState.InstallDownload:
					{
						blShow = true;
						blShowInstall = true;
						break;
					}

				}
			}

			if (blShow == false)
			{
				// CloseMessageBar sets the host's current item to null, which disposes that item;
				// return skips the property updates.
				MessageBar.CloseMessageBar();
				return;
			}
			else
			{
				// SharedStateHelper builds the text from the state and the product name, read
				// through the host's environment service.
				UpdateStatus = SharedStateHelper.GetStateMessage(_updateState, MessageBar.AppEnvironment.ProductName);
				ShowDownload = blShowDownload;
				ShowInstall = blShowInstall;
			}
		}
	}
}
