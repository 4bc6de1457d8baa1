/*
 * CSV adapter that creates CSV sources and targets. The shorter constructor passes null options,
 * and both constructors replace null options with ExchangeOptionsCSV.Empty(), so the base gets an
 * empty options object rather than null. Source and target receive this adapter and its shared
 * value bag.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Source;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Target;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Adapter
{
    public class AdaptorCSV : AdaptorBase<ConfigurationCSV, ExchangeOptionsCSV, IContainer>
    {
        public AdaptorCSV(ConfigurationCSV configuration, IContainer container) 
            : this(configuration, null, container)
        {
        }

        public AdaptorCSV(ConfigurationCSV configuration, ExchangeOptionsCSV exchangeOptions, IContainer container) 
            : base(configuration, exchangeOptions ?? ExchangeOptionsCSV.Empty(), container)
        {
        }

        public override ISource CreateSource()
        {
            return new SourceCSV(this, this.ValueBag);
        }

        public override ITarget CreateTarget()
        {
            return new TargetCSV(this, this.ValueBag);
        }
    }
}
