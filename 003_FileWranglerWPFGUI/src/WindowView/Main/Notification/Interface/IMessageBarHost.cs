using WelmeLio.ApplicationCore.Boot.Interfaces;
using FileWrangler.WPFGUI.Contract;

namespace FileWrangler.WPFGUI.WindowView.Main.Notification.Interface
{
   /// <summary>
   /// Host class for the notification message bar.
   /// </summary>
   public interface IMessageBarHost
   {
      /// <summary>
      /// Reports environment state.
      /// </summary>
      IAppEnvironmentService AppEnvironment { get; }

      /// <summary>
      /// Reports application facilities.
      /// </summary>
      IAppFacilitiesService AppFacilities { get; }

      /// <summary>
      /// Reports product details.
      /// </summary>
      IAppProductService AppProduct { get; }

      /// <summary>
      /// Reports license details.
      /// </summary>
      IAppLicenseService AppLicenses { get; }

      /// <summary>
      /// Resource service.
      /// </summary>
      IFileWranglerResourceService ResourceService { get; }

      /// <summary>
      /// Close the message bar.
      /// </summary>
      void CloseMessageBar();
   }
}
