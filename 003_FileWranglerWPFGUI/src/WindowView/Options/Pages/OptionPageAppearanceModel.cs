/*
 * View model for the appearance options page: it reads and writes the colour mode and theme name
 * through the user option cache and offers a theme list ordered for display.
 */
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.WPFGUI.Rendering.Constant;
using WelmeLio.Core.WPFGUI.Theming.Applicator;
using WelmeLio.Core.WPFGUI.Theming.Applicator.Model;
using WelmeLio.Core.WPFGUI.Theming.Constant;
using FileWrangler.WPFGUI.WindowView.Options.Pages.Shared;

namespace FileWrangler.WPFGUI.WindowView.Options.Pages
{
	public class OptionPageAppearanceModel : OptionPageBase
	{
		private readonly ListEntryCollection<ColorMode> _listColorModes;
		private List<ThemeItem> _listThemes;

		public OptionPageAppearanceModel(WindowOptionsModel settingsContainer)
			: base(settingsContainer)
		{
			_listColorModes = [];
		}

		public override string Title => "Appearance Settings";

		protected internal override void PageOpen()
		{
			ViewOpen();
		}

		protected internal override void PageClose()
		{
			// Runs before base.PageClose, which drops the settings container that the properties
			// read from.
			ViewClose();

			base.PageClose();
		}

		public ColorMode ColorMode
		{
			get => SettingsContainer.UserSettings.GetValue("Appearance/ColorMode", default(ColorMode));
			set => SettingsContainer.UserSettings.SetValue("Appearance/ColorMode", value);
		}

		public string ColorTheme
		{
			get => SettingsContainer.UserSettings.GetValue("Appearance/ColorTheme", "Blue");
			set => SettingsContainer.UserSettings.SetValue("Appearance/ColorTheme", value);
		}

		public List<ThemeItem> ListThemes
		{
			get
			{
				// Built once per model and then kept, sorted by accent hue, then brightness, then
				// name, so themes of similar colour sit together.
				_listThemes ??= ThemeApplicator
						.ListThemes()
						.OrderBy(item => item.AccentHSB.Hue)
						.ThenBy(item => item.AccentHSB.Brightness)
						.ThenBy(item => item.AccentName)
						.ToList();

				return _listThemes;
			}
		}

		public ListEntryCollection<ColorMode> ColorModes => _listColorModes;

		private void ViewOpen()
		{
			// Opening begins with the close step, so a repeated open tears down before setting up
			// again.
			ViewClose();
		}

		private void ViewClose()
		{
		}
	}
}
