/*
 * Holds the settings of a rename rule that removes numbers from a name. These are the number
 * format and the culture used to parse it, whether numbers at the front and end are removed, what
 * happens to numbers in the middle and the text they collapse to, and whether non-character text
 * is included. Setters go through SetAndNotifyChanging. ParseRegionName also keeps a CultureInfo
 * matched to the stored name, and only that name is serialized. Clone copies all settings, and
 * CreateProcessor passes the rule to Processor_NumbersRemove.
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
    /// Removes existing numbers from the filename
    /// </summary>
    public class Rule_NumbersRemove : FileWranglerule
    {
        #region Variables
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        private NumberFormat _numberFormat;
        /// <summary>
        /// The parse culture's name and its CultureInfo start from the current culture and are kept
        /// as a pair by ParseRegionName.
        /// </summary>
        private string _strParseRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciParseRegion = CultureInfo.CurrentCulture;
        private bool _bRemoveFront = true;
        private bool _bRemoveEnd = true;
        /// <summary>
        /// Numbers in the middle are left in place by default. _strCollapseTo holds the text paired
        /// with CentreAction and defaults to one space.
        /// </summary>
        private RemoveCentre _teAction = RemoveCentre.Leave;
        private string _strCollapseTo = " ";
        private bool _bIncludeNonChars = true;
        #endregion

        #region Constructors
        public Rule_NumbersRemove() : base() { }
        /// <summary>
        /// Private, so copies come only through Clone. It assigns fields directly, the culture and
        /// its name together, so no lookup or notification runs.
        /// </summary>
        private Rule_NumbersRemove(Rule_NumbersRemove ruleCopy) : base(ruleCopy)
        {
            _numberFormat = ruleCopy.NumberFormat;
            _strParseRegion = ruleCopy.ParseRegionName;
            _ciParseRegion = ruleCopy.ParseRegion;
            _bRemoveFront = ruleCopy.RemoveFront;
            _bRemoveEnd = ruleCopy.RemoveEnd;
            _teAction = ruleCopy.CentreAction;
            _strCollapseTo = ruleCopy.CentreCollapseTo;
            _bIncludeNonChars = ruleCopy.IncludeNonChars;
        }
        #endregion

        #region Methods
        #region Rule Overrides
        [XmlIgnore]
        public override RuleTypeOperator RuleType
        {
            get { return RuleTypeOperator.NumbersRemove; }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get { return "Remove Numbers"; }
        }
        #endregion

        #region Properties
        public NumberFormat NumberFormat
        {
            get { return _numberFormat; }
            set { SetAndNotifyChanging(ref _numberFormat, value, "NumberFormat", NotifyChanging, NotifyChanged); }
        }

        public string ParseRegionName
        {
            get { return _strParseRegion; }
            set
            {
                // On a change the culture is resolved again. A null or unknown name throws inside
                // the try and falls back to CurrentCulture. The stored name is then replaced by
                // the resolved culture's Name, without a further notification.
                if (SetAndNotifyChanging(ref _strParseRegion, value, "ParseRegionName", NotifyChanging, NotifyChanged))
                {
                    try
                    {
                        _ciParseRegion = CultureInfo.GetCultureInfo(value);
                    }
                    catch (Exception)
                    {
                        _ciParseRegion = CultureInfo.CurrentCulture;
                    }
                    _strParseRegion = _ciParseRegion.Name;
                }
            }
        }

        /// <summary>
        /// A read-only resolved culture, left out of the XML. Loading ParseRegionName through its
        /// setter rebuilds it.
        /// </summary>
        [XmlIgnore]
        public CultureInfo ParseRegion { get { return _ciParseRegion; } }

        public bool RemoveFront
        {
            get { return _bRemoveFront; }
            set { SetAndNotifyChanging(ref _bRemoveFront, value, "RemoveFront", NotifyChanging, NotifyChanged); }
        }

        public bool RemoveEnd
        {
            get { return _bRemoveEnd; }
            set { SetAndNotifyChanging(ref _bRemoveEnd, value, "RemoveEnd", NotifyChanging, NotifyChanged); }
        }

        public RemoveCentre CentreAction
        {
            get { return _teAction; }
            set { SetAndNotifyChanging(ref _teAction, value, "CentreAction", NotifyChanging, NotifyChanged); }
        }

        public string CentreCollapseTo
        {
            get { return _strCollapseTo; }
            set { SetAndNotifyChanging(ref _strCollapseTo, value, "CentreCollapseTo", NotifyChanging, NotifyChanged); }
        }

        public bool IncludeNonChars
        {
            get { return _bIncludeNonChars; }
            set { SetAndNotifyChanging(ref _bIncludeNonChars, value, "IncludeNonChars", NotifyChanging, NotifyChanged); }
        }
        #endregion
     
        #region AbstractRule Members
        public override object Clone()
        {
            // Goes through the copy constructor, giving a separate rule with the same settings.
            return new Rule_NumbersRemove(this);
        }

        public override ProcessorBase CreateProcessor()
        {
            // Each call creates a new Processor_NumbersRemove and passes it this rule.
            return new Processor_NumbersRemove(this);
        }
        #endregion
        #endregion
    }
}
