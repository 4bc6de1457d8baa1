using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;
using System;
using System.Xml.Serialization;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    /// <summary>
    /// This rule adds date time text
    /// </summary>
    public class Rule_DateTimeAdd : FileWranglerule
    {
        /// <summary>
        /// Specific rule values
        /// </summary>
        private DateSource _dateSource;
        private FormatDateTime _fmtDisplay = FormatDateTime.GeneralLongTime;
        private string _strDisplay = "yyyy-MM-dd HH.mm.ss";
        /// <summary>
        /// The region name and the culture must stay in step; both start from the current culture.
        /// </summary>
        private string _strRegion = System.Globalization.CultureInfo.CurrentCulture.Name;
        private System.Globalization.CultureInfo _ciRegion = System.Globalization.CultureInfo.CurrentCulture;
        private string _strTextPadding = " - ";
        private readonly AddTextAction _ataAdd;

        public Rule_DateTimeAdd()
        {
            // The position helper is given this rule, presumably so its changes are reported
            // through the rule.
            _ataAdd = new AddTextAction(this);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        private Rule_DateTimeAdd(Rule_DateTimeAdd ruleCopy)
            : base(ruleCopy)
        {
            _dateSource = ruleCopy.Source;
            _fmtDisplay = ruleCopy.Display;
            _strDisplay = ruleCopy.DisplayManual;
            _strRegion = ruleCopy.RegionName;
            // The culture is copied directly so the copy does not rebuild it from the name.
            _ciRegion = ruleCopy.Region;
            _strTextPadding = ruleCopy.TextPadding;

            // A new position helper is built for the copy so the two rules do not share one
            // helper.
            _ataAdd = new AddTextAction(this, ruleCopy.Position);
        }

        /// <summary>
        /// Get the rule type
        /// </summary>
        [XmlIgnore]
        public override RuleTypeOperator RuleType { get { return RuleTypeOperator.DateTimeAdd; } }

        /// <summary>
        /// Get the name
        /// </summary>
        [XmlIgnore]
        public override string TypeName { get { return "Add Date/Time"; } }

        /// <summary>
        /// The date time to add
        /// </summary>
        public DateSource Source
        {
            get { return _dateSource; }
            set { SetAndNotifyChanging(ref _dateSource, value, nameof(Source), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// The display format to add
        /// </summary>
        public FormatDateTime Display
        {
            get { return _fmtDisplay; }
            set { SetAndNotifyChanging(ref _fmtDisplay, value, nameof(Display), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// Countom display format
        /// </summary>
        public string DisplayManual
        {
            get { return _strDisplay; }
            set { SetAndNotifyChanging(ref _strDisplay, value, nameof(DisplayManual), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// Get or set the name of the region
        /// </summary>
        public string RegionName
        {
            get { return _strRegion; }
            set
            {
                // The culture is rebuilt only when the stored name actually changed.
                if (SetAndNotifyChanging(ref _strRegion, value, nameof(RegionName), NotifyChanging, NotifyChanged))
                {
                    // Set region
                    try
                    {
                        _ciRegion = System.Globalization.CultureInfo.GetCultureInfo(value);
                    }
                    catch (System.Exception)
                    {
                        // A name the platform cannot resolve falls back to the current culture
                        // instead of throwing.
                        _ciRegion = System.Globalization.CultureInfo.CurrentCulture;
                    }

                    // Recheck
                    _strRegion = _ciRegion.Name;
                }
            }
        }

        /// <summary>
        /// The date time region to use
        /// </summary>
        [XmlIgnore]
        public System.Globalization.CultureInfo Region
        {
            get { return _ciRegion; }
        }

        /// <summary>
        /// Get the text padding
        /// </summary>
        public string TextPadding
        {
            get { return _strTextPadding; }
            set { SetAndNotifyChanging(ref _strTextPadding, value, nameof(TextPadding), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// Text start and end padding
        /// </summary>
        public AddTextAction Position
        {
            get { return _ataAdd; }
            set { _ataAdd.CopyFrom(value); }
        }

        /// <summary>
        /// Clone this rule
        /// </summary>
        public override object Clone()
        {
            return new Rule_DateTimeAdd(this);
        }

        /// <summary>
        /// Create a rule processor
        /// </summary>
        public override ProcessorBase CreateProcessor()
        {
            return new Processor_DateTimeAdd(this);
        }
    }
}
