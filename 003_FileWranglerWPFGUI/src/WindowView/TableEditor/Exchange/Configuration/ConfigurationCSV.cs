/*
 * Extends the base settings with CSV-specific ones: whether an encoding header is used and its
 * text, a delimiter profile and the working delimiter set, the cell separator line-break format,
 * forced quoting, and line-skip counts. Like the base, it copies state in the private copy
 * constructor and in SetFrom, chaining to the base for the shared fields. The two DelimeterSet
 * fields are copied through new DelimeterSet(...), so a copy holds its own delimiter objects
 * rather than the source's references.
 */
using WelmeLio.Core.TextTable.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration
{
    public class ConfigurationCSV : BaseConfiguration
    {
        #region Fields

        private bool _useEncodingHeader;
        private string _encodingHeader;
        private DelimeterSet _delimeterSetProfile;
        private DelimeterSet _delimeterSet;
        private WelmeLio.Core.Text.Extensions.LineBreak.Format _cellSeperator;
        private bool _alwaysSurround;
        private int _linesToSkip;
        private bool _keepSkippedLines;

        #endregion

        #region Constructors

        /// <summary>
        /// Defaults leave the encoding header off and both delimiter sets null, use the platform
        /// line-break format for cells, and skip no lines.
        /// </summary>
        public ConfigurationCSV()
        {
            _useEncodingHeader = false;
            _encodingHeader = null;
            _delimeterSetProfile = null;
            _delimeterSet = null;
            _cellSeperator = WelmeLio.Core.Text.Extensions.LineBreak.Format.Platform;
            _alwaysSurround = false;
            _linesToSkip = 0;
            _keepSkippedLines = false;
        }

        private ConfigurationCSV(ConfigurationCSV configCopy) : base(configCopy)
        {
            _useEncodingHeader = configCopy._useEncodingHeader;
            _encodingHeader = configCopy._encodingHeader;
            _delimeterSetProfile = new DelimeterSet(configCopy._delimeterSetProfile);
            _delimeterSet = new DelimeterSet(configCopy._delimeterSet);
            _cellSeperator = configCopy._cellSeperator;
            _alwaysSurround = configCopy._alwaysSurround;
            _linesToSkip = configCopy._linesToSkip;
            _keepSkippedLines = configCopy._keepSkippedLines;
        }

        #endregion

        public bool UseEncodingHeader
        {
            get { return _useEncodingHeader; }
            set { _useEncodingHeader = value; }
        }

        public string EncodingHeader
        {
            get { return _encodingHeader; }
            set
            {
                // Setting the header text also switches UseEncodingHeader: a non-empty value turns
                // it on, and null or empty turns it off. Setting UseEncodingHeader afterwards
                // overrides that choice.
                _encodingHeader = value;
                _useEncodingHeader = !string.IsNullOrEmpty(_encodingHeader);
            }
        }

        public DelimeterSet DelimetersProfile
        {
            get { return _delimeterSetProfile; }
            set { _delimeterSetProfile = value; }
        }

        public DelimeterSet Delimeters
        {
            // The first read with no set assigned creates the standard CSV set and stores it, so
            // later reads return the same object; DelimetersProfile has no such default and can
            // stay null.
            get { return _delimeterSet ?? (_delimeterSet = DelimeterSet.CreateCSV()); }
            set { _delimeterSet = value; }
        }

        public WelmeLio.Core.Text.Extensions.LineBreak.Format CellSeperator
        {
            get { return _cellSeperator; }
            set { _cellSeperator = value; }
        }

        public bool AlwaysSurround
        {
            get { return _alwaysSurround; }
            set { _alwaysSurround = value; }
        }              

        public override void SetFrom(IConfiguration configuration)
        {
            var configCSV = configuration as ConfigurationCSV;
            // The base receives the cast result, so when the argument is not a ConfigurationCSV
            // both the base copy and the block below are skipped and nothing changes.
            base.SetFrom(configCSV);

            if (configCSV != null)
            {
                _useEncodingHeader = configCSV._useEncodingHeader;
                _encodingHeader = configCSV._encodingHeader;
                _delimeterSetProfile = new DelimeterSet(configCSV._delimeterSetProfile);
                _delimeterSet = new DelimeterSet(configCSV._delimeterSet);
                _cellSeperator = configCSV._cellSeperator;
                _alwaysSurround = configCSV._alwaysSurround;
                _linesToSkip = configCSV._linesToSkip;
                _keepSkippedLines = configCSV._keepSkippedLines;
            }
        }

        public override object Clone()
        {
            return new ConfigurationCSV(this);
        }
    }
}
