/*
 * Adapter with a configuration and a container but no exchange options and no data flow:
 * CreateSource and CreateTarget both return null, so callers must check for null before reading or
 * writing through it. CreateReader is inherited unchanged from the base.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Source;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Target;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Adapter
{
    public class AdaptorEmpty : AdaptorBase<IConfigurationText, IExchangeOptions, IContainer>
    {
        public AdaptorEmpty(IConfigurationText configuration, IContainer container) 
            : base(configuration, null, container)
        {
        }

        public override ISource CreateSource()
        {
            return null;
        }

        public override ITarget CreateTarget()
        {
            return null;
        }
    }
}
