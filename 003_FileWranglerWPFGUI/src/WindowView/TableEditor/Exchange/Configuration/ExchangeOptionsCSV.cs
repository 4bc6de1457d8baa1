/*
 * Holds the CSV reader's exchange switches: encoding auto-detection, use of the profile's
 * open/close and escape characters, and a maximum cell size. The MaxCellSize setter passes every
 * value through ParserConstants.CleanMaxCellSize, while the constructors write the field directly.
 * Default and Empty both build instances through the setters and differ only in turning on
 * auto-detection and profile open/close.
 */
using System;
using System.Configuration;
using WelmeLio.Core.Text.Constant;
using WelmeLio.Internal.Descriptor;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration
{
    public class ExchangeOptionsCSV : IExchangeOptions
    {
        #region Fields

        private bool _autoDetectEnabled;
        private bool _useProfileOpenClose;
        private bool _useProfileEscape;
        private int _maxCellSize;

        #endregion

        #region Constructors

        public ExchangeOptionsCSV()
        {
            _autoDetectEnabled = false;
            _useProfileOpenClose = false;
            _useProfileEscape = false;
            // 131072 is 128 × 1024; it is stored here without going through CleanMaxCellSize.
            _maxCellSize = 131072; 
        }

        private ExchangeOptionsCSV(ExchangeOptionsCSV configCopy)
        {
            _autoDetectEnabled = configCopy._autoDetectEnabled;
            _useProfileOpenClose = configCopy._useProfileOpenClose;
            _useProfileEscape = configCopy._useProfileEscape;
            _maxCellSize = configCopy._maxCellSize;
        }

        #endregion        

        public bool AutoDetectEnabled
        {
            get { return _autoDetectEnabled; }
            set { _autoDetectEnabled = value; }
        }

        public bool UseProfileOpenClose
        {
            get { return _useProfileOpenClose; }
            set { _useProfileOpenClose = value; }
        }

        public bool UseProfileEscape
        {
            get { return _useProfileEscape; }
            set { _useProfileEscape = value; }
        }

        public int MaxCellSize
        {
            get { return _maxCellSize; }
            set
            {                                
                // The requested size is replaced by whatever CleanMaxCellSize returns before it is
                // stored, so reading MaxCellSize back may not give the value that was set.
                value = ParserConstants.CleanMaxCellSize(value);
                _maxCellSize = value;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// The private copy constructor copies all four fields as they are, so the clone keeps the
        /// already-cleaned size.
        /// </summary>
        public object Clone()
        {
            return new ExchangeOptionsCSV(this);
        }

        #endregion

        public static ExchangeOptionsCSV Default()
        {
            return new ExchangeOptionsCSV
            {
                AutoDetectEnabled = true,
                UseProfileOpenClose = true,
                UseProfileEscape = false,
                MaxCellSize = 131072
            };
        }

        public static ExchangeOptionsCSV Empty()
        {
            return new ExchangeOptionsCSV
            {
                AutoDetectEnabled = false,
                UseProfileOpenClose = false,
                UseProfileEscape = false,
                MaxCellSize = 131072
            };
        }
    }
}
