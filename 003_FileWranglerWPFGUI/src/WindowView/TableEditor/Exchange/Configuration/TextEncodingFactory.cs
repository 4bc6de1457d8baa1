/*
 * Builds a System.Text.Encoding from a supported-encoding choice plus an optional encoding name,
 * falling back to UTF8 whenever that choice cannot produce one. Both fields are readonly and
 * exposed through getters only, so an instance never changes after construction and Clone just
 * copies the pair.
 */
using System;
using System.Text;
using System.Windows;
using WelmeLio.Core.Text.Constant;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Internal.Descriptor;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration
{
    public class TextEncodingFactory : ITextEncodingFactory
    {
        #region Fields

        private readonly TextFileEncoding.EncodingSupported _fileEncoding;
        private readonly string _encodingSpecific;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Default is UTF8 with an empty specific name.
        /// </summary>
        public TextEncodingFactory()
        {
            _fileEncoding = TextFileEncoding.EncodingSupported.UTF8;
            _encodingSpecific = string.Empty;
        }

        public TextEncodingFactory(TextFileEncoding.EncodingSupported fileEncoding, string encodingSpecific)
        {
            _fileEncoding = fileEncoding;
            _encodingSpecific = encodingSpecific;
        }

        protected TextEncodingFactory(TextEncodingFactory configCopy)
        {
            _fileEncoding = configCopy._fileEncoding;
            _encodingSpecific = configCopy._encodingSpecific;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// With Specific, the name is looked up through Encoding.GetEncoding; a blank name skips
        /// the lookup, and a lookup failure is swallowed, so both cases leave encoding null. Any
        /// other choice goes to TextFileEncoding.CreateEncoding. A null result from either path
        /// ends in the UTF8 fallback, so Specific with an unknown name returns UTF8 rather than
        /// throwing.
        /// </summary>
        public System.Text.Encoding CreateEncoding()
        {
            System.Text.Encoding encoding = null;

            if (_fileEncoding == TextFileEncoding.EncodingSupported.Specific)
            {
                if (!string.IsNullOrWhiteSpace(_encodingSpecific))
                {
                    try
                    {
                        encoding = System.Text.Encoding.GetEncoding(_encodingSpecific);
                    }
                    catch
                    {
                    }
                }
            }
            else
                encoding = TextFileEncoding.CreateEncoding(_fileEncoding, false);

            if (encoding == null)
                encoding = TextFileEncoding.CreateEncoding(TextFileEncoding.EncodingSupported.UTF8, true);

            return encoding;
        }

        #endregion

        #region IEncodingFactory Members

        public TextFileEncoding.EncodingSupported Encoding
        {
            get { return _fileEncoding; }
        }

        public string EncodingSpecific
        {
            get { return _encodingSpecific; }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return new TextEncodingFactory(this);
        }

        #endregion
    }
}
