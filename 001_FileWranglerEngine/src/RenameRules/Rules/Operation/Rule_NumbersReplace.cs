/*
 * Holds the settings of a rename rule that replaces numbers in a name, in three groups. Matching
 * covers the find format, match mode, text to find, whole-number flag, parse culture, and offset
 * with its anchor. The replacement covers the action, replacement text, replace format, digit
 * count and decimal places. A culture writes the output. Every setter routes through
 * SetAndNotifyChanging, and the two region-name setters also keep a CultureInfo in step with the
 * stored name, which alone is serialized. Clone copies all settings, and CreateProcessor passes
 * the rule to Processor_NumbersReplace.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;


namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    /// <summary>
    /// Replace existing numbers in the filename. 
    /// </summary>
    public class Rule_NumbersReplace : FileWranglerule
    {
        #region Settings Variables
        #region MatchSettings
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value, as _formatReplace does.
        /// </summary>
        private NumberFormat _formatFind;
        /// <summary>
        /// By default matching uses All, with empty find text and MatchWholeNumber off.
        /// </summary>
        private ReplaceMatchNumber _rmMatch = ReplaceMatchNumber.All;
        private string _strNumberFind = string.Empty;
        private bool _bMatchWholeNumber = false;
        /// <summary>
        /// The parse culture pair, kept in step by ParseRegionName.
        /// </summary>
        private string _strParseRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciParseRegion = CultureInfo.CurrentCulture;
        /// <summary>
        /// Counted from the anchor in _opOffsetAnchor, which defaults to 0 from Front. The setter
        /// stores any int, including negatives.
        /// </summary>
        private int _intOffset = 0;
        private OffsetPosition _opOffsetAnchor = OffsetPosition.Front;
        #endregion
        #region ActionSettings
        /// <summary>
        /// By default each match keeps its value and is only written in the replace format.
        /// </summary>
        private ReplaceOperationNumber _roAction = ReplaceOperationNumber.KeepMatch;
        private string _strNumberReplace = string.Empty;
        private NumberFormat _formatReplace;
        /// <summary>
        /// Digits defaults to 1 and DecimalPlaces to 0. Both setters raise negative input to 0.
        /// </summary>
        private int _nDigits = 1;
        private int _nDecimalPlaces;
        #endregion
        #region OutputFormat
        /// <summary>
        /// The output culture pair, kept in step by FormatRegionName.
        /// </summary>
        private string _strFormatRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciFormatRegion = CultureInfo.CurrentCulture;
        #endregion
        #endregion

        #region Constructors
        public Rule_NumbersReplace() : base() { }

        /// <summary>
        /// Assigns fields directly, both cultures together with their names, so no lookup or
        /// notification runs. It is private, so copies come only through Clone.
        /// </summary>
        private Rule_NumbersReplace(Rule_NumbersReplace ruleCopy)
            : base(ruleCopy)
        {
            _formatFind = ruleCopy.FormatFind;
            _rmMatch = ruleCopy.Match;
            _strNumberFind = ruleCopy.NumberFind;
            _bMatchWholeNumber = ruleCopy.MatchWholeNumber;
            _ciParseRegion = ruleCopy.ParseRegion;
            _strParseRegion = ruleCopy.ParseRegionName;
            _intOffset = ruleCopy.Offset;
            _opOffsetAnchor = ruleCopy.OffsetAnchor;
            _roAction = ruleCopy.Action;
            _strNumberReplace = ruleCopy.NumberReplace;
            _formatReplace = ruleCopy.FormatReplace;
            _nDigits = ruleCopy.Digits;
            _nDecimalPlaces = ruleCopy.DecimalPlaces;
            _ciFormatRegion = ruleCopy.FormatRegion;
            _strFormatRegion = ruleCopy.FormatRegionName;
        }
        #endregion

        #region Methods
        #region Rule Overrides
        [XmlIgnore]
        public override RuleTypeOperator RuleType
        {
            get { return RuleTypeOperator.NumbersReplace; }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get { return "Replace Numbers"; }
        }
        #endregion

        #region Properties
        #region MatchSettings
        public NumberFormat FormatFind
        {
            get { return _formatFind; }
            set { SetAndNotifyChanging(ref _formatFind, value, "FormatFind", NotifyChanging, NotifyChanged); }
        }

        public ReplaceMatchNumber Match
        {
            get { return _rmMatch; }
            set { SetAndNotifyChanging(ref _rmMatch, value, "Match", NotifyChanging, NotifyChanged); }
        }

        public string NumberFind
        {
            get { return _strNumberFind; }
            set { SetAndNotifyChanging(ref _strNumberFind, value, "NumberFind", NotifyChanging, NotifyChanged); }
        }

        public bool MatchWholeNumber
        {
            get { return _bMatchWholeNumber; }
            set { SetAndNotifyChanging(ref _bMatchWholeNumber, value, "MatchWholeNumber", NotifyChanging, NotifyChanged); }
        }

        public string ParseRegionName
        {
            get { return _strParseRegion; }
            set
            {
                // Only when the change check returns true is the culture looked up again.
                if (SetAndNotifyChanging(ref _strParseRegion, value, "ParseRegionName", NotifyChanging, NotifyChanged))
                {
                    try
                    {
                        // A null or unknown name throws here. Any exception is caught, and the
                        // culture falls back to CurrentCulture.
                        _ciParseRegion = CultureInfo.GetCultureInfo(value);
                    }
                    catch (Exception)
                    {
                        _ciParseRegion = CultureInfo.CurrentCulture;
                    }
                    // Replaces the stored name with the resolved culture's Name, so after a
                    // fallback the property reports the current culture's name. No second
                    // notification is raised.
                    _strParseRegion = _ciParseRegion.Name;
                }
            }
        }
        
        /// <summary>
        /// A read-only view, left out of the XML. The saved name rebuilds it through the setter.
        /// </summary>
        [XmlIgnore]
        public CultureInfo ParseRegion { get { return _ciParseRegion; } }

        public int Offset
        {
            get { return _intOffset; }
            set { SetAndNotifyChanging(ref _intOffset, value, "Offset", NotifyChanging, NotifyChanged); }
        }

        public OffsetPosition OffsetAnchor
        {
            get { return _opOffsetAnchor; }
            set { SetAndNotifyChanging(ref _opOffsetAnchor, value, "OffsetAnchor", NotifyChanging, NotifyChanged); }
        }
        #endregion
        #region Action Properties
        public ReplaceOperationNumber Action
        {
            get { return _roAction; }
            set { SetAndNotifyChanging(ref _roAction, value, "Action", NotifyChanging, NotifyChanged); }
        }

        public string NumberReplace
        {
            get { return _strNumberReplace; }
            set { SetAndNotifyChanging(ref _strNumberReplace, value, "NumberReplace", NotifyChanging, NotifyChanged); }
        }

        public NumberFormat FormatReplace
        {
            get { return _formatReplace; }
            set { SetAndNotifyChanging(ref _formatReplace, value, "FormatReplace", NotifyChanging, NotifyChanged); }
        }

        public int Digits
        {
            get { return _nDigits; }
            set
            {
                // Clamped before the change check; for example, setting -2 stores 0, while
                // positive values pass through unchanged.
                value = Math.Max(0, value);
                SetAndNotifyChanging(ref _nDigits, value, "Digits", NotifyChanging, NotifyChanged);
            }
        }

        public int DecimalPlaces
        {
            get { return _nDecimalPlaces; }
            set
            {
                // Clamped the same way as Digits, so a negative number of decimal places is stored
                // as 0.
                value = Math.Max(0, value);
                SetAndNotifyChanging(ref _nDecimalPlaces, value, "DecimalPlaces", NotifyChanging, NotifyChanged);
            }
        }
        #endregion
        #region Output Properties
        public string FormatRegionName
        {
            get { return _strFormatRegion; }
            set
            {
                // Uses the same lookup and current-culture fallback as ParseRegionName, for the
                // culture that formats the output.
                if (SetAndNotifyChanging(ref _strFormatRegion, value, "FormatRegionName", NotifyChanging, NotifyChanged))
                {
                    try
                    {
                        _ciFormatRegion = CultureInfo.GetCultureInfo(value);
                    }
                    catch (Exception)
                    {
                        _ciFormatRegion = CultureInfo.CurrentCulture;
                    }
                    _strFormatRegion = _ciFormatRegion.Name;
                }
            }
        }

        /// <summary>
        /// The resolved output culture, never serialized itself.
        /// </summary>
        [XmlIgnore]
        public CultureInfo FormatRegion { get { return _ciFormatRegion; } }
        #endregion
        #endregion
        #region AbstractRule Members
        public override object Clone()
        {
            return new Rule_NumbersReplace(this);
        }

        /// <summary>
        /// Each call creates a new Processor_NumbersReplace and passes it this rule.
        /// </summary>
        public override ProcessorBase CreateProcessor()
        {
            return new Processor_NumbersReplace(this);
        }
        #endregion
        #endregion
    }
}
