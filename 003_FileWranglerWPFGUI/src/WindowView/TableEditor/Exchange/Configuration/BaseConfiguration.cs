/*
 * Holds the shared settings for reading and writing a table file: read-only and compression flags,
 * an optional chosen encoding with a fallback for auto-detection, header and line-break choices,
 * and a culture name. State lives in private fields behind plain get/set properties. The protected
 * copy constructor, SetFrom and Clone each copy every field, so a new field must be added to all
 * three or copies will silently lose it. Subclasses chain through the copy constructor and
 * override SetFrom and Clone to copy their own fields. ResolveCulture turns the stored culture
 * name into a CultureInfo without throwing for a bad name.
 */
using System;
using System.Globalization;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.TextFile;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration
{
    public class BaseConfiguration : IConfiguration, IConfigurationText
    {
        #region Fields

        private bool _readOnly;
        private bool _compressed;
        private TextFileEncoding.EncodingSupported? _fileEncoding;
        private string _encodingSpecific;
        private TextFileEncoding.EncodingSupported _autoDetectFallbackEncoding;
        private string _autoDetectFallbackEncodingSpecific;
        private bool _bHasHeader;
        private LineBreak.Format _lineSeperator;
        private bool _appendExtraLine;
        private string _cultureCode;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Defaults are: not read-only, not compressed, no chosen encoding (null) and no specific
        /// name, UTF8 as the auto-detect fallback with an empty specific name, a header row
        /// expected, the platform line break, no extra trailing line, and no culture name, which
        /// ResolveCulture maps to the current culture.
        /// </summary>
        public BaseConfiguration()
        {
            _readOnly = false;
            _compressed = false;
            _fileEncoding = null;
            _encodingSpecific = null;
            _autoDetectFallbackEncoding = TextFileEncoding.EncodingSupported.UTF8;
            _autoDetectFallbackEncodingSpecific = string.Empty;
            _bHasHeader = true;
            _lineSeperator = LineBreak.Format.Platform;
            _appendExtraLine = false;
            _cultureCode = null;
        }

        /// <summary>
        /// Field-by-field copy used by Clone and by derived copy constructors; the string fields
        /// share references with the source, and .NET strings cannot be changed in place.
        /// </summary>
        protected BaseConfiguration(BaseConfiguration configCopy)
        {
            _readOnly = configCopy._readOnly;
            _compressed = configCopy._compressed;
            _fileEncoding = configCopy._fileEncoding;
            _encodingSpecific = configCopy._encodingSpecific;
            _autoDetectFallbackEncoding = configCopy._autoDetectFallbackEncoding;
            _autoDetectFallbackEncodingSpecific = configCopy._autoDetectFallbackEncodingSpecific;
            _bHasHeader = configCopy._bHasHeader;
            _lineSeperator = configCopy._lineSeperator;
            _appendExtraLine = configCopy._appendExtraLine;
            _cultureCode = configCopy._cultureCode;
        }

        #endregion 

        #region IConfiguration Members

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        public bool Compressed
        {
            get { return _compressed; }
            set { _compressed = value; }
        }

        public TextFileEncoding.EncodingSupported? Encoding
        {
            get { return _fileEncoding; }
            set { _fileEncoding = value; }
        }

        public string EncodingSpecific
        {
            get { return _encodingSpecific; }
            set { _encodingSpecific = value; }
        }

        public TextFileEncoding.EncodingSupported AutoDetectFallbackEncoding
        {
            get { return _autoDetectFallbackEncoding; }
            set { _autoDetectFallbackEncoding = value; }
        }

        public string AutoDetectFallbackEncodingSpecific
        {
            get { return _autoDetectFallbackEncodingSpecific;  }
            set { _autoDetectFallbackEncodingSpecific = value;  }
        }

        public bool HasHeader         
        {
            get { return _bHasHeader; }
            set { _bHasHeader = value; }
        }

        public LineBreak.Format LineSeperator
        {
            get { return _lineSeperator; }
            set { _lineSeperator = value; }
        }

        public bool AppendExtraLine
        {
            get { return _appendExtraLine; }
            set { _appendExtraLine = value; }
        }

        public string CultureCode
        {
            get { return _cultureCode; }
            set { _cultureCode = value; }
        }

        /// <summary>
        /// Returns the current thread culture when the name is null or empty, otherwise the cached
        /// culture from GetCultureInfo; an unknown name makes GetCultureInfo throw, and the catch
        /// turns that into the current culture too, so callers never see an exception from here.
        /// </summary>
        public CultureInfo ResolveCulture()
        {
            if (string.IsNullOrEmpty(_cultureCode))
            {
                return CultureInfo.CurrentCulture;
            }

            try
            {
                return CultureInfo.GetCultureInfo(_cultureCode);
            }
            catch (Exception)
            {
                return CultureInfo.CurrentCulture;
            }
        } 

        /// <summary>
        /// Copies every field from another BaseConfiguration or a subclass of it; any other
        /// IConfiguration, or null, fails the as-cast and leaves this object unchanged.
        /// </summary>
        public virtual void SetFrom(IConfiguration configuration)
        {
            var config = configuration as BaseConfiguration;

            if (config != null)
            {
                _readOnly = config._readOnly;
                _compressed = config._compressed;
                _fileEncoding = config._fileEncoding;
                _encodingSpecific = config._encodingSpecific;
                _autoDetectFallbackEncoding = config._autoDetectFallbackEncoding;
                _autoDetectFallbackEncodingSpecific = config._autoDetectFallbackEncodingSpecific;
                _bHasHeader = config._bHasHeader;
                _lineSeperator = config._lineSeperator;
                _appendExtraLine = config._appendExtraLine;
                _cultureCode = config._cultureCode;
            }
        }

        public virtual object Clone()
        {
            return new BaseConfiguration(this);
        }

        #endregion
    }
}
