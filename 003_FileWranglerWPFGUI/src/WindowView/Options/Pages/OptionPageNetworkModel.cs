/*
 * View model for the network options page: it binds proxy and update-check options to the
 * application option cache and shows the update service's status. PageOpen looks up the optional
 * update service and starts a 150 ms timer that polls the service for state changes. PageClose
 * stops the timer and drops the service, so the two calls must alternate or Tick handlers pile up.
 * Each setter raises PropertyChanged only when the cache reports a real change, so writing the
 * same value back stays silent.
 */
using System;
using System.Windows.Threading;
using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Helper;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using FileWrangler.WPFGUI.WindowView.Options.Pages.Shared;

namespace FileWrangler.WPFGUI.WindowView.Options.Pages
{
	public class OptionPageNetworkModel : OptionPageBase
	{
		private readonly DispatcherTimer _timerUpdate = new();
		private IAppUpdateService _appUpdateService;
		private UpdateStateModel _updateState;
		/// <summary>
		/// MinValue makes the first tick pick up the service state unless the service also reports
		/// MinValue. The field keeps its value across close and reopen.
		/// </summary>
		private DateTime _lastUpdateChange = DateTime.MinValue;
		private DateTime? _updateNext;
		private RelayCommand _relayCmdUpdateShow;
		private RelayCommand _relayCmdUpdateReset;
		private string _updateStateMessage = string.Empty;
		public OptionPageNetworkModel(WindowOptionsModel settingsContainer)
			: base(settingsContainer)
		{
		}

		public override string Title => "Network Settings";

		protected internal override void PageOpen()
		{
			// TryLocate may yield null, which leaves HaveUpdateService false and makes both
			// commands and the timer tick do nothing.
			_appUpdateService = ApplicationInstance.Current.Services.TryLocate<IAppUpdateService>();

			_timerUpdate.Tick += _timerUpdate_Tick;
			_timerUpdate.Interval = TimeSpan.FromMilliseconds(150);
			_timerUpdate.IsEnabled = true;
		}

		protected internal override void PageClose()
		{
			_timerUpdate.Tick -= _timerUpdate_Tick;
			_timerUpdate.IsEnabled = false;

			_appUpdateService = null;

			base.PageClose();
		}

		public bool UseProxy
		{
			get => SettingsContainer.ApplicationSettings.GetValue("Proxy/Enabled", false);
			set
			{
				if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Enabled", value))
					RaisePropertyChanged("UseProxy");
			}
		}

		public string ProxyAddress
		{
			get => SettingsContainer.ApplicationSettings.GetValue("Proxy/Address", string.Empty);
			set
			{
				if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Address", value))
					RaisePropertyChanged("ProxyAddress");
			}
		}

		public int ProxyPort
		{
			get => SettingsContainer.ApplicationSettings.GetValue("Proxy/Port", 8080);
			set
			{
				if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Port", value))
					RaisePropertyChanged("ProxyPort");
			}
		}

		/// <summary>
		/// Yes and No present the one stored BypassLocal flag as two opposite bools. Setting No to
		/// true stores false, and any change raises both so bound controls stay in step.
		/// </summary>
		public bool ProxyBypassLocalYes
		{
			get => _ProxyBypassLocal;
			set => _ProxyBypassLocal = value;
		}

		public bool ProxyBypassLocalNo
		{
			get => !_ProxyBypassLocal;
			set => _ProxyBypassLocal = !value;
		}

		private bool _ProxyBypassLocal
		{
			get => SettingsContainer.ApplicationSettings.GetValue("Proxy/BypassLocal", true);
			set
			{
				if (SettingsContainer.ApplicationSettings.SetValue("Proxy/BypassLocal", value))
				{
					RaisePropertyChanged("ProxyBypassLocalYes");
					RaisePropertyChanged("ProxyBypassLocalNo");
				}
			}
		}

		public bool HaveUpdateService => _appUpdateService != null;

		public int UpdatePeriod
		{
			get => SettingsContainer.ApplicationSettings.GetValue("Application/Updates/CheckPeriod", 7);
			set
			{
				if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/CheckPeriod", value))
				{
					// Changing the period clears the next-check time and notifies NextUpdate so
					// the view drops the old value.
					_updateNext = null;
					RaisePropertyChanged("UpdatePeriod");
					RaisePropertyChanged("NextUpdate");
				}
			}
		}

		public bool UpdateEnabled
		{
			get => SettingsContainer.ApplicationSettings.GetValue("Application/Updates/Enabled", true);
			set
			{
				if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/Enabled", value))
					RaisePropertyChanged("UpdateEnabled");
			}
		}

		public bool UpdateDownload
		{
			get => SettingsContainer.ApplicationSettings.GetValue("Application/Updates/Download", true);
			set
			{
				if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/Download", value))
					RaisePropertyChanged("UpdateDownload");
			}
		}

		public string UpdateStatus
		{
			get => _updateStateMessage;
			// SetAndNotify handles change notification for the status text, which the timer tick
			// assigns.
			set => SetAndNotify(ref _updateStateMessage, value, "UpdateStatus");
		}

		public DateTime? NextUpdate => _updateNext;

		/// <summary>
		/// Commands are created on first access and reused afterwards.
		/// </summary>
		public RelayCommand CommandUpdateShow => _relayCmdUpdateShow ??= new RelayCommand(ActionUpdateShow);

		public RelayCommand CommandUpdateReset => _relayCmdUpdateReset ??= new RelayCommand(ActionUpdateReset);

		private void ActionUpdateShow(object objParam)
		{
			if (_appUpdateService == null)
				return;

			this.SendMessageBubbleOne(new MsgShowCheckVersion(), true);
		}

		private void ActionUpdateReset(object objParam)
		{
			if (_appUpdateService == null)
				return;

			_appUpdateService.ResetUpdates();
		}

		private void _timerUpdate_Tick(object sender, EventArgs e)
		{
			if (_appUpdateService == null)
				return;

			// Only a new LastStateChange triggers a refresh. The message then comes from
			// SharedStateHelper, and the next-check time is cleared, as it is when the period
			// changes.
			if (_appUpdateService.LastStateChange != _lastUpdateChange)
			{
				_lastUpdateChange = _appUpdateService.LastStateChange;
				_updateState = _appUpdateService.CurrentState;
				UpdateStatus = SharedStateHelper.GetStateMessage(_updateState);
				_updateNext = null;
				RaisePropertyChanged("NextUpdate");
			}
		}
	}
}
