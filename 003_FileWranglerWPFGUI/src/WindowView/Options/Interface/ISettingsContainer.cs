using WelmeLio.ApplicationCore.WPF.ApplicationSettings;
using WelmeLio.ApplicationCore.WPF.ApplicationSettings.Xml.AppSettings;
using WelmeLio.ApplicationCore.WPF.ApplicationSettings.Xml.UserSettings;

namespace FileWrangler.WPFGUI.WindowView.Options.Interface
{
   /// <summary>
   /// Encapsulates standard data about the system's configuration.
   /// </summary>
   public interface ISettingsContainer
   {
      /// <summary>
      /// Applications settings.
      /// </summary>
      IOptionCache ApplicationSettings { get; }

      /// <summary>
      /// User settings.
      /// </summary>
      IOptionCache UserSettings { get; }
   }
}
