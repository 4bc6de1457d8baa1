/*
 * Creates adapters that pair a configuration and exchange options with a container. The buffer and
 * file helpers build the container themselves and give the adapter a clone of the configuration.
 * CreateAdaptor instead looks up a factory by configuration type in a static map that the static
 * constructor fills.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Adapter;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.MVVM.Mapper;
using System;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Macro
{
    public static class AdapterMacros
    {
        /// <summary>
        /// Keyed by configuration type; only ConfigurationCSV is registered, pointing at
        /// CreateCSVAdaptor.
        /// </summary>
        private static readonly TypeToValueMapper<Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>> s_adaptorMap = new TypeToValueMapper<Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>>();

        static AdapterMacros()
        {
            s_adaptorMap.Add<ConfigurationCSV>(CreateCSVAdaptor);
        }

        public static IAdapter CreateCSVBufferAdaptor(string bufferText, IConfiguration configuration, IExchangeOptions exchangeOptions)
        {
            IContainer container = new BufferContainer(bufferText);
            IConfiguration configurationClone = configuration?.Clone() as IConfiguration;
            return CreateCSVAdaptor(configurationClone, exchangeOptions, container);
        }

        public static IAdapter CreateCSVFileAdaptor(string fileName, IConfiguration configuration, IExchangeOptions exchangeOptions)
        {
            IContainer container = new FileContainer(fileName);
            IConfiguration configurationClone = configuration?.Clone() as IConfiguration;
            return CreateCSVAdaptor(configurationClone, exchangeOptions, container);
        }

        /// <summary>
        /// Returns null when there is no configuration or its clone is not a BaseConfiguration.
        /// </summary>
        public static IAdapter CreateEmptyAdaptor(this IConfiguration configuration, IContainer container)
        {
            BaseConfiguration configurationEx = configuration?.Clone() as BaseConfiguration;
            return (configurationEx != null) ? new AdaptorEmpty(configurationEx, container) : null;
        }

        /// <summary>
        /// The resolved factory is invoked at once, and the configuration is passed without
        /// cloning, unlike in the helpers above.
        /// </summary>
        public static IAdapter CreateAdaptor(this IConfiguration configuration, IExchangeOptions exchangeOptions, IContainer container)
        {
            return s_adaptorMap.Resolve(configuration, null)(configuration, exchangeOptions, container);
        }

        /// <summary>
        /// Any other configuration type is converted by copying its settings into a new
        /// ConfigurationCSV. Exchange options that are not ExchangeOptionsCSV reach AdaptorCSV as
        /// null.
        /// </summary>
        public static IAdapter CreateCSVAdaptor(this IConfiguration configuration, IExchangeOptions exchangeOptions, IContainer container)
        {
            ConfigurationCSV configurationCSV = configuration as ConfigurationCSV;
            ExchangeOptionsCSV exchangeOptionsCSV = exchangeOptions as ExchangeOptionsCSV;

            if (configurationCSV == null)
            {
                configurationCSV = new ConfigurationCSV();
                configurationCSV.SetFrom(configuration);
            }

            return new AdaptorCSV(configurationCSV, exchangeOptionsCSV, container);
        }
    }
}
