/*
 * Groups the application and user settings of the options dialog, each wrapped in its own option
 * cache, and tracks how many edits they hold. ChangeCount adds the two caches' pending counts.
 * Save adds that pending count to a running saved total and then saves both caches.
 * TotalChangeCount reports saved plus pending, so callers can tell whether anything was changed
 * while the dialog was open. Clear passes straight through to both caches.
 */
using System.Security.Cryptography;
using FileWrangler.WPFGUI.WindowView.Options.Common;
using FileWrangler.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.Architecture.Helper;
using WelmeLio.Core.Settings;

namespace FileWrangler.WPFGUI.WindowView.Options.Params
{
    public class OptionsParams : ISettingsContainer
    {
        private readonly IOptionCache _applicationSettings;
        private readonly IOptionCache _userSettings;

        /// <summary>
        /// Sum of ChangeCount taken at each Save call; only Save increases it.
        /// </summary>
        private int _savedChangeCount;

        public OptionsParams(Setting applicationSettings, Setting userSettings)
        {
            _applicationSettings = new OptionCacheSetting(applicationSettings);
            _userSettings = new OptionCacheSetting(userSettings);
        }

        public IOptionCache ApplicationSettings
        {
            get
            {
                return _applicationSettings;
            }
        }

        public IOptionCache UserSettings
        {
            get
            {
                return _userSettings;
            }
        }

        public int ChangeCount
        {
            get
            {
                return _applicationSettings.ChangeCount + _userSettings.ChangeCount;
            }
        }

        public int TotalChangeCount
        {
            get
            {
                return _savedChangeCount + this.ChangeCount;
            }
        }

        public void Save()
        {
            // Read before the caches save, so the amount added is the count that was pending; e.g.
            // 2 application and 1 user change add 3.
            _savedChangeCount += this.ChangeCount;
            _applicationSettings.Save();
            _userSettings.Save();
        }

        public void Clear()
        {
            _applicationSettings.Clear();
            _userSettings.Clear();
        }
    }
}
