/*
 * Base for option page view models: it holds the settings container from construction until
 * PageClose. After that SettingsContainer is null and HasContainer is false, so overrides of
 * PageClose call the base last.
 */
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using FileWrangler.WPFGUI.WindowView.Options.Interface;

namespace FileWrangler.WPFGUI.WindowView.Options.Pages.Shared
{
	public abstract class OptionPageBase : BaseViewModel
	{
		private ISettingsContainer _settingsContainer;

		protected OptionPageBase(WindowOptionsModel settingsContainer)
			: base(settingsContainer)
		{
			_settingsContainer = settingsContainer;
		}

		protected internal abstract void PageOpen();

		protected internal virtual void PageClose()
		{
			_settingsContainer = null;
		}

		protected ISettingsContainer SettingsContainer => _settingsContainer;

		protected bool HasContainer => _settingsContainer != null;

		public abstract string Title { get; }
	}
}
