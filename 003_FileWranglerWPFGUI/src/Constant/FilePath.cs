/*
 * Builds the per-user storage paths and the option key strings the GUI uses. The two
 * IAppEnvironmentService extensions derive a Common folder under the user data path and create it
 * on demand, and the gesture helpers add fixed file names to it. The other classes hold only
 * constants: each option key joins a root name from OptionPathRoots to a leaf name with a slash,
 * as in Proxy/Port.
 */
using WelmeLio.ApplicationCore.Boot.Interfaces;
using System.IO;

namespace FileWrangler.WPFGUI.Constant
{
    public static class FilePath
    {
        /// <summary>
        /// Same folder name that Root_GetPath and Gestures_GetPath append as a literal.
        /// </summary>
        public const string UserCommon = "Common";

        // Root folder
        public static string Root_GetPath(this IAppEnvironmentService appEnvironment)
        {
            // The separator is a literal backslash, so a UserDataPath of X yields X\Common.
            var path = appEnvironment.UserDataPath + "\\Common";
            // CreateDirectory returns without error when the folder already exists, so repeated
            // calls are harmless and the folder exists once the call returns.
            System.IO.Directory.CreateDirectory(path);
            return path;
        }

        // Gestures location
        public static string Gestures_GetPath(this IAppEnvironmentService appEnvironment)
        {
            var path = appEnvironment.UserDataPath + "\\Common";
            // Only the folder is created here; the JSON file itself is not.
            System.IO.Directory.CreateDirectory(path);

            // Example: a UserDataPath of X gives X\Common\Gestures.json.
            return path + "\\Gestures.json";
        }

        // Update store
        public static string Gestures_GetUpdatePath(this string rootPath)
        {
            // Appends the file name but creates no folder, so rootPath, for example the result of
            // Root_GetPath, must already exist before anything writes to the returned path.
            return rootPath + "\\Gestures_update.json";
        }
    }

    /// <summary>
    /// Options
    /// </summary>
    public class OptionPathRoots
    {
        // Application base
        public const string ApplicationBase = "Application";
        /// <summary>
        /// Each root becomes the first segment of the option keys built in the classes below.
        /// </summary>
        public const string ApplicationState = "State";
        public const string FileBase = "File";
        public const string ProxyBase = "Proxy";
        public const string Appearance = "Appearance";
    }

    /// <summary>
    /// Options sections
    /// </summary>
    public class OptionSections
    {
        public const string MRU_LOCATION_SETTING_NAME = "MRUListLocation";
        public const string MRU_DOCUMENT_SETTING_NAME = "MRUListDocument";

        public const string Defaults = "Defaults";
        /// <summary>
        /// Matches the slash that the key constants below write directly into their strings.
        /// </summary>
        public const string Seperator = "/";
    }

    /// <summary>
    /// Application wide default overrides
    /// </summary>
    public class OptionPathDefaults
    {
        /// <summary>
        /// Resolves to Application/LastFolderOpened; both keys share the Application root.
        /// </summary>
        public const string LastFolderOpened = OptionPathRoots.ApplicationBase + "/LastFolderOpened";
        public const string LastExportOpened = OptionPathRoots.ApplicationBase + "/LastExportOpened";
    }

    /// <summary>
    /// Application wide options
    /// </summary>
    public class OptionPathApplication
    {
        // Proxy method
        public const string UseProxy = OptionPathRoots.ProxyBase + "/Enabled";
        /// <summary>
        /// The proxy keys share the Proxy root, for example ProxyPort is Proxy/Port.
        /// </summary>
        public const string ProxyAddress = OptionPathRoots.ProxyBase + "/Address";
        public const string ProxyPort = OptionPathRoots.ProxyBase + "/Port";
        public const string ProxyBypassLocal = OptionPathRoots.ProxyBase + "/BypassLocal";
    }

    /// <summary>
    /// Application wide options
    /// </summary>
    public class OptionPathFile
    {
        public const string HomeFolder = OptionPathRoots.FileBase + "/HomeFolder";
    }

    /// <summary>
    /// Application wide options
    /// </summary>
    public class StatePathMain
    {
        // Locations
        public const string LocationType = OptionPathRoots.ApplicationState + "/LocationType";
        public const string LocationFilter = OptionPathRoots.ApplicationState + "/LocationFilter";
        /// <summary>
        /// The key string is State/LocationIncludeSubDirs, not the constant's full name.
        /// </summary>
        public const string LocationIncludeSubDirectories = OptionPathRoots.ApplicationState + "/LocationIncludeSubDirs";
        public const string LocationDepth = OptionPathRoots.ApplicationState + "/LocationDepth";

        // View
        public const string AutoSizeAfterRename = OptionPathRoots.ApplicationState + "/AutoSizeAfterRename";
        /// <summary>
        /// View keys share the same State root as the location keys above.
        /// </summary>
        public const string AutoSizeAfterRefresh = OptionPathRoots.ApplicationState + "/AutoSizeAfterRefresh";
    }

    /// <summary>
    /// Options
    /// </summary>
    public class AppearancePathMain
    {
        public const string QuickPanelHeight = OptionPathRoots.Appearance + "/QuickPanelHeight";
    }


    /// <summary>
    /// Options
    /// </summary>
    public class AppearancePath
    {
        public const string WindowMode = OptionPathRoots.Appearance + "/WindowMode";
        public const string ColorMode = OptionPathRoots.Appearance + "/ColorMode";
        /// <summary>
        /// All three share the Appearance root, for example Appearance/ColorTheme.
        /// </summary>
        public const string ColorTheme = OptionPathRoots.Appearance + "/ColorTheme";
    }
}
