/*
 * Holds the settings of a rename rule that finds a date/time in a name and writes a date/time in
 * its place. The settings fall into three groups: how a match is found (method, expression,
 * culture, offset and anchor), what value goes in (action, a fixed date/time, a time span), and
 * how it is written (output format, custom pattern, culture). Every public setter calls
 * SetAndNotifyChanging with the property's name and the NotifyChanging/NotifyChanged callbacks, so
 * listeners hear of each edit. The two region-name setters also keep a CultureInfo in step with
 * the stored name, and only the names are serialized. Clone copies the rule through the copy
 * constructor, and CreateProcessor passes the rule to a Processor_DateTimeReplace.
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
    /// Replace existing date/time strings matching a format with another format.
    /// Also supports inserting a source file date/time into a new filename.
    /// </summary>
    public class Rule_DateTimeReplace : FileWranglerule
    {
        #region Settings Variables
        #region MatchSettings
        private ReplaceMatchDateTime _rmMatch = ReplaceMatchDateTime.All;
        /// <summary>
        /// Taken from DateTime.Now when the rule is constructed, so a new rule defaults to the
        /// moment it was created. The copy constructor overwrites it with the source's value.
        /// </summary>
        private DateTime _dtMatchDateTime = DateTime.Now;
        private bool _bMatchIncludeTime = false;
        private MatchMethodDateTime _matchFormat = MatchMethodDateTime.Auto;
        private string _strMatchExpression = string.Empty;
        private bool _bMatchWholeDateTime = true;
        /// <summary>
        /// The culture name and its CultureInfo both start from the current culture, and
        /// MatchRegionName keeps them as a pair. Only the name is serialized, because MatchRegion
        /// is XmlIgnore.
        /// </summary>
        private string _strMatchRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciMatchRegion = CultureInfo.CurrentCulture;
        /// <summary>
        /// Counted from the anchor in _opMatchOffsetAnchor and zero by default. Its setter does not
        /// clamp, so a negative value is stored as given.
        /// </summary>
        private int _intMatchOffset = 0;
        private OffsetPosition _opMatchOffsetAnchor = OffsetPosition.Front;
        #endregion
        #region ActionSettings
        private ReplaceOperationDateTime _roAction = ReplaceOperationDateTime.KeepMatch;
        /// <summary>
        /// Also captured from DateTime.Now at construction, independently of _dtMatchDateTime, so
        /// the two can differ by the time between the two initializers.
        /// </summary>
        private DateTime _dtActionDateTime = DateTime.Now;
        private bool _bActionIncludeTime = false;
        private TimeSpan _tsActionTimeSpan = TimeSpan.Zero;
        #endregion
        #region OutputFormat
        private FormatDateTime _fmtOutput = FormatDateTime.GeneralLongTime;
        /// <summary>
        /// Default custom pattern: HH gives a 24-hour clock, and dots separate the time parts.
        /// </summary>
        private string _strFormatCustom = "yyyy-MM-dd HH.mm.ss";
        /// <summary>
        /// The output culture pair, kept in step by FormatRegionName in the same way as the match
        /// culture.
        /// </summary>
        private string _strFormatRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciFormatRegion = CultureInfo.CurrentCulture;
        #endregion
        #endregion

        #region Constructors
        public Rule_DateTimeReplace()
        {
        }

        /// <summary>
        /// Copies every setting straight into the fields, so no change notifications fire and no
        /// culture lookup repeats. The CultureInfo and its name are copied together, so they stay
        /// consistent. Field initializers run first, so the DateTime.Now values are captured and
        /// then overwritten.
        /// </summary>
        public Rule_DateTimeReplace(Rule_DateTimeReplace ruleCopy)
            : base(ruleCopy)
        {
            _rmMatch = ruleCopy.Match;
            _dtMatchDateTime = ruleCopy.MatchDateTime;
            _matchFormat = ruleCopy.MatchFormat;
            _strMatchExpression = ruleCopy.MatchExpression;
            _bMatchIncludeTime = ruleCopy.MatchIncludeTime;
            _bMatchWholeDateTime = ruleCopy.MatchWholeDateTime;
            _ciMatchRegion = ruleCopy.MatchRegion;
            _strMatchRegion = ruleCopy.MatchRegionName;
            _intMatchOffset = ruleCopy.MatchOffset;
            _opMatchOffsetAnchor = ruleCopy.MatchOffsetAnchor;
            _roAction = ruleCopy.Action;
            _dtActionDateTime = ruleCopy.ActionDateTime;
            _bActionIncludeTime = ruleCopy.ActionIncludeTime;
            _tsActionTimeSpan = ruleCopy.ActionTimeSpan;
            _fmtOutput = ruleCopy.OutputFormat;
            _strFormatCustom = ruleCopy.FormatCustom;
            _ciFormatRegion = ruleCopy.FormatRegion;
            _strFormatRegion = ruleCopy.FormatRegionName;
        }
        #endregion

        #region Methods
        #region Rule Overrides
        /// <summary>
        /// Derived from the class rather than stored, so it is left out of the XML.
        /// </summary>
        [XmlIgnore]
        public override RuleTypeOperator RuleType
        {
            get { return RuleTypeOperator.DateTimeReplace; }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get { return "Replace Date/Time"; }
        }
        #endregion

        #region Match Properties
        public ReplaceMatchDateTime Match
        {
            get { return _rmMatch; }
            // Like every setter here, it passes the property name to SetAndNotifyChanging, so
            // listeners can tell which setting changed.
            set { SetAndNotifyChanging(ref _rmMatch, value, "Match", NotifyChanging, NotifyChanged); }
        }

        public DateTime MatchDateTime
        {
            get { return _dtMatchDateTime; }
            set { SetAndNotifyChanging(ref _dtMatchDateTime, value, "MatchDateTime", NotifyChanging, NotifyChanged); }
        }

        public bool MatchIncludeTime
        {
            get { return _bMatchIncludeTime; }
            set { SetAndNotifyChanging(ref _bMatchIncludeTime, value, "MatchIncludeTime", NotifyChanging, NotifyChanged); }
        }

        public MatchMethodDateTime MatchFormat
        {
            get { return _matchFormat; }
            set { SetAndNotifyChanging(ref _matchFormat, value, "MatchFormat", NotifyChanging, NotifyChanged); }
        }

        public string MatchExpression
        {
            get { return _strMatchExpression; }
            set { SetAndNotifyChanging(ref _strMatchExpression, value, "MatchExpression", NotifyChanging, NotifyChanged); }
        }

        public bool MatchWholeDateTime
        {
            get { return _bMatchWholeDateTime; }
            set { SetAndNotifyChanging(ref _bMatchWholeDateTime, value, "MatchWholeDateTime", NotifyChanging, NotifyChanged); }
        }

        public string MatchRegionName 
        {
            get { return _strMatchRegion; }
            set
            {
                // The culture is looked up again only when the setter's change check returns true.
                if (SetAndNotifyChanging(ref _strMatchRegion, value, "MatchRegionName", NotifyChanging, NotifyChanged))
                {
                    try
                    {
                        // GetCultureInfo throws for a null name or an unknown culture name. The
                        // catch takes any exception and falls back to the current culture; for
                        // example, an unknown name leaves MatchRegion as CurrentCulture.
                        _ciMatchRegion = CultureInfo.GetCultureInfo(value);
                    }
                    catch (Exception)
                    {
                        _ciMatchRegion = CultureInfo.CurrentCulture;
                    }
                    // The stored name is replaced with the resolved culture's Name, so after a
                    // fallback MatchRegionName reports the current culture's name rather than the
                    // rejected input. This direct assignment raises no second notification.
                    _strMatchRegion = _ciMatchRegion.Name;
                }
            }
        }
        
        /// <summary>
        /// A read-only view of the resolved culture. It is excluded from XML because the name is
        /// what gets saved, and deserializing that name through the setter rebuilds the culture.
        /// </summary>
        [XmlIgnore]
        public CultureInfo MatchRegion { get { return _ciMatchRegion; } }

        public int MatchOffset
        {
            get { return _intMatchOffset; }
            set { SetAndNotifyChanging(ref _intMatchOffset, value, "MatchOffset", NotifyChanging, NotifyChanged); }
        }

        public OffsetPosition MatchOffsetAnchor
        {
            get { return _opMatchOffsetAnchor; }
            set { SetAndNotifyChanging(ref _opMatchOffsetAnchor, value, "MatchOffsetAnchor", NotifyChanging, NotifyChanged); }
        }
        #endregion
        #region Action Properties
        public ReplaceOperationDateTime Action
        {
            get { return _roAction; }
            set { SetAndNotifyChanging(ref _roAction, value, "Action", NotifyChanging, NotifyChanged); }
        }

        public DateTime ActionDateTime
        {
            get { return _dtActionDateTime; }
            set { SetAndNotifyChanging(ref _dtActionDateTime, value, "ActionDateTime", NotifyChanging, NotifyChanged); }
        }

        public bool ActionIncludeTime
        {
            get { return _bActionIncludeTime; }
            set { SetAndNotifyChanging(ref _bActionIncludeTime, value, "ActionIncludeTime", NotifyChanging, NotifyChanged); }
        }

        public TimeSpan ActionTimeSpan
        {
            get { return _tsActionTimeSpan; }
            set { SetAndNotifyChanging(ref _tsActionTimeSpan, value, "ActionTimeSpan", NotifyChanging, NotifyChanged); }
        }
        #endregion
        #region Output Properties
        public FormatDateTime OutputFormat
        {
            get { return _fmtOutput; }
            set { SetAndNotifyChanging(ref _fmtOutput, value, "OutputFormat", NotifyChanging, NotifyChanged); }
        }

        public string FormatCustom
        {
            get { return _strFormatCustom; }
            set { SetAndNotifyChanging(ref _strFormatCustom, value, "FormatCustom", NotifyChanging, NotifyChanged); }
        }

        public string FormatRegionName
        {
            get { return _strFormatRegion; }
            set
            {
                // Uses the same change check, lookup and current-culture fallback as
                // MatchRegionName, but for the culture that writes the output.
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
        /// A read-only view of the output culture. It is rebuilt from FormatRegionName and never
        /// serialized itself.
        /// </summary>
        [XmlIgnore]
        public CultureInfo FormatRegion { get { return _ciFormatRegion; } }
        #endregion
        #endregion

        #region AbstractRule Members
        /// <summary>
        /// Goes through the copy constructor, giving a separate rule object with the same settings.
        /// </summary>
        public override object Clone()
        {
            return new Rule_DateTimeReplace(this);
        }

        /// <summary>
        /// Each call builds a new Processor_DateTimeReplace and passes it this rule.
        /// </summary>
        public override ProcessorBase CreateProcessor()
        {
            return new Processor_DateTimeReplace(this);
        }
        #endregion
    }
}
