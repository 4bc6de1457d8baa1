/*
 * Base for option panels that gives derived classes the IOptionCache passed at construction, with
 * change notification from NotificationObject.
 */
using WelmeLio.Core.Common;
using FileWrangler.WPFGUI.WindowView.Options.Interface;

namespace FileWrangler.WPFGUI.WindowView.Options.Pages.Shared
{
	public abstract class OptionPanelBase : NotificationObject
	{
		private readonly IOptionCache _optionCache;

		protected OptionPanelBase(IOptionCache optionCache)
		{
			_optionCache = optionCache;
		}

		protected IOptionCache OptionCache => _optionCache;
	}
}
