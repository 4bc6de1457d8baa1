/*
 * Generic base for exchange adapters that join a text configuration, exchange options and a
 * container. Subclasses decide which source and target they create, while the base offers typed
 * access to the three parts, exposes configuration and container untyped through IAdapter and owns
 * one lazily created value bag. That bag goes both to the reader from CreateReader and, in the CSV
 * adapter, to its source and target, so they share one set of values.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Adapter
{
    public abstract class AdaptorBase<TConfiguration, TExchangeOptions, TContainer> : IAdapter
        where TConfiguration : IConfigurationText
        where TExchangeOptions : IExchangeOptions
        where TContainer : IContainer
    {
        public AdaptorBase(TConfiguration configuration, TExchangeOptions exchangeOptions, TContainer container)
        {
            _configuration = configuration;
            _exchangeOptions = exchangeOptions;
            _container = container;
        }

        public TConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
        }

        public TExchangeOptions ExchangeOptions
        {
            get
            {
                return _exchangeOptions;
            }
        }

        public TContainer Container
        {
            get
            {
                return _container;
            }
        }

        IConfiguration IAdapter.Configuration
        {
            get
            {
                return _configuration;
            }
        }

        IContainer IAdapter.Container
        {
            get
            {
                return _container;
            }
        }

        public NameValueBagObject ValueBag
        {
            get
            {
                return _valueBag ?? (_valueBag = new NameValueBagObject());
            }
        }

        /// <summary>
        /// The configuration's encoding is asked for with the negation of detectEncoding, and the
        /// container builds the reader with it, a fallback encoding factory and the value bag. The
        /// reader is opened before it is returned, so callers get it ready to read.
        /// </summary>
        public IReaderText CreateReader(bool detectEncoding)
        {
            Encoding enc = this.Configuration.CreateEncoding(!detectEncoding);

            IReaderText reader = this.Container.CreateReader(enc, this.Configuration.CreateFallbackEncodingFactory(), this.ValueBag);

            reader.Open(null);

            return reader;
        }

        public abstract ISource CreateSource();

        public abstract ITarget CreateTarget();

        private readonly TConfiguration _configuration;
        private readonly TExchangeOptions _exchangeOptions;
        private readonly TContainer _container;
        private NameValueBagObject _valueBag;
    }
}
