/*
 * Builds CSV configurations for loading, copying and pasting, and adjusts existing configurations.
 * It also turns text settings into Encoding objects and fallback encoding factories. Copy and
 * paste defaults use tab delimiters; only the paste default turns HasHeader off.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;
using System.Linq;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper
{
    public static class ConfigurationExtensions
    {
        public static IConfiguration CreateDefault_LoadCSV()
        {
            ConfigurationCSV configuration = new ConfigurationCSV()
            {
                Delimeters = DelimeterSet.CreateCSV()
            };

            return configuration;
        }

        public static IConfiguration CreateDefault_CopyCSV()
        {
            ConfigurationCSV configuration = new ConfigurationCSV()
            {
                Delimeters = DelimeterSet.CreateTAB()
            };

            return configuration;
        }

        public static IConfiguration CreateDefault_PasteCSV()
        {
            ConfigurationCSV configuration = new ConfigurationCSV()
            {
                Delimeters = DelimeterSet.CreateTAB(),
                HasHeader = false,
            };

            return configuration;
        }

        /// <summary>
        /// When the profile delimiters carry field open and close characters, they are copied into
        /// the active delimiters. The result tells whether the active set now has them; non-CSV
        /// configurations return false and are left unchanged.
        /// </summary>
        public static bool UpdateCellSurrounds(this IConfiguration configuration)
        {
            ConfigurationCSV configurationCSV = configuration as ConfigurationCSV;
            if (configurationCSV != null)
            {
                if (DelimeterSet.HasOpenClose(configurationCSV.DelimetersProfile))
                {
                    configurationCSV.Delimeters.FieldOpen = configurationCSV.DelimetersProfile.FieldOpen;
                    configurationCSV.Delimeters.FieldClose = configurationCSV.DelimetersProfile.FieldClose;
                }

                return DelimeterSet.HasOpenClose(configurationCSV.Delimeters);
            }

            return false;
        }

        /// <summary>
        /// Changes the given instance in place and returns it, so the caller's own configuration
        /// also loses its header setting.
        /// </summary>
        public static IConfiguration AdaptForPaste(this IConfiguration configuration)
        {
            ConfigurationCSV configurationCSV = configuration as ConfigurationCSV;
            if (configurationCSV != null)
            {
                configurationCSV.HasHeader = false;
            }

            return configuration;
        }

        /// <summary>
        /// Tries three steps in order. First it creates the enumerated encoding through
        /// TextFileEncoding. If that gives null and the setting is Specialised with a name, it
        /// tries Encoding.GetEncoding by that name. Last, only when createDefault is true, it uses
        /// the Unicode8 encoding, so with createDefault false the result can be null.
        /// </summary>
        public static Encoding CreateEncoding(this IConfigurationText profileDescriptor, bool createDefault)
        {
            Encoding encText = null;
            if (profileDescriptor.Encoding.HasValue)
            {
                encText = TextFileEncoding.CreateEncoding(profileDescriptor.Encoding.Value, suppressExceptions: false);
            }

            if (encText == null)
            {
                if (profileDescriptor.Encoding == TextFileEncoding.EncodingSupported.Specialised && !string.IsNullOrWhiteSpace(profileDescriptor.EncodingSpecific))
                {
                    try
                    {
                        encText = Encoding.GetEncoding(profileDescriptor.EncodingSpecific);
                    }
                    catch
                    {
                        // Suppress failures from GetEncoding lookup as the encoding is user configurable.  Will fall through to default if null.
                    }
                }
            }

            if (createDefault && encText == null)
            {
                encText = TextFileEncoding.CreateEncoding(TextFileEncoding.EncodingSupported.Unicode8, suppressExceptions: true);
            }

            return encText;
        }

        /// <summary>
        /// A new factory is created from the auto-detect fallback settings on each call; nothing is
        /// cached.
        /// </summary>
        public static ITextEncodingFactory CreateFallbackEncodingFactory(this IConfigurationText profileDescriptor)
        {
            ITextEncodingFactory factoryText = new TextEncodingFactory(profileDescriptor.AutoDetectFallbackEncoding, profileDescriptor.AutoDetectFallbackEncodingSpecific);
            return factoryText;
        }
    }
}
