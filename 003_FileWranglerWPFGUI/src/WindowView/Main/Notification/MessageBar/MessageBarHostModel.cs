/*
 * View model that holds at most one active message bar item and lets that item reach shared
 * application services. Setting CurrentBarItem disposes the previous item, clears the cached
 * service references and raises change notifications for CurrentBarItem and HaveMessage.
 * ShowNewVersionMessage and CloseMessageBar both work through that setter. Each service property
 * locates its service in the application's service registry on first read and caches it until the
 * item changes.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.MessageBar
{
	using WelmeLio.ApplicationCore.Boot.Interfaces;
	using WelmeLio.Core.Architecture.EntityRelationship;
	using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
	using FileWrangler.WPFGUI.Contract;
	using FileWrangler.WPFGUI.WindowView.Main.Notification.Interface;
	using FileWrangler.WPFGUI.WindowView.Main.Interface;
	using FileWrangler.WPFGUI.WindowView.Main.Notification.MessageBarItems;
	
	public class MessageBarHostModel : BaseViewModel, IMessageBarHost
	{
		private IDocumentContainer _documentContainer;
		private IMessageBarItem _barItemCurrent;
		private IAppEnvironmentService _appEnvironmentService;
		private IAppFacilitiesService _facilitiesService;
		private IAppProductService _appProductService;
		private IAppLicenseService _appLicenseService;
		private IFileWranglerResourceService _resourceService;

		
		public MessageBarHostModel(IDocumentContainer documentContainer)
		{
			_documentContainer = documentContainer;
		}
		protected override void DisposeObject()
		{
			CurrentBarItem = null;
			_documentContainer = null;
			base.DisposeObject();
		}

		public IMessageBarItem CurrentBarItem
		{
			get { return _barItemCurrent; }
			set
			{
				// The Equals guard keeps an item that is assigned to itself from being disposed;
				// assigning the same instance again does nothing.
				if (!Equals(_barItemCurrent, value))
				{
					if (_barItemCurrent != null)
					{
						_barItemCurrent.Dispose();
						_barItemCurrent = null;
						// The cached services are dropped together with the old item, so the next
						// read of a service property locates the service again.
						_appEnvironmentService = null;
						_facilitiesService = null;
						_appProductService = null;
						_appLicenseService = null;
						_resourceService = null;
					}
					_barItemCurrent = value;

					this.RaisePropertyChanged("CurrentBarItem");
					// HaveMessage is computed from the field, so it needs its own notification
					// whenever the item changes.
					this.RaisePropertyChanged("HaveMessage");
				}
			}
		}
		public bool HaveMessage { get { return _barItemCurrent != null; } }

		public IAppEnvironmentService AppEnvironment
		{
			get
			{
				return _appEnvironmentService ?? (_appEnvironmentService = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>());
			}
		}
		public IAppFacilitiesService AppFacilities
		{
			get
			{
				return _facilitiesService ?? (_facilitiesService = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>());
			}
		}
		public IAppProductService AppProduct
		{
			get
			{
				return _appProductService ?? (_appProductService = ApplicationInstance.Current.Services.Locate<IAppProductService>());
			}
		}
		public IAppLicenseService AppLicenses
		{
			get
			{
				return _appLicenseService ?? (_appLicenseService = ApplicationInstance.Current.Services.Locate<IAppLicenseService>());
			}
		}
		public IFileWranglerResourceService ResourceService
		{
			get
			{
				if (_resourceService == null)
					_resourceService = ApplicationInstance.Current.Services.Locate<IFileWranglerResourceService>();

				return _resourceService;
			}
		}
		

		public void ShowNewVersionMessage()
		{
			// Replaces any item already shown, and the setter disposes that previous item.
			CurrentBarItem = new MessageBarItem_NewVersionModel(this);
		}

		public void CloseMessageBar()
		{
			CurrentBarItem = null;
		}
	}
}
