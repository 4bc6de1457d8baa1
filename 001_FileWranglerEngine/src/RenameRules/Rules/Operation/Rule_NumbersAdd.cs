/*
 * Holds the settings of a rename rule that adds running numbers: up to three sort keys with
 * directions, whether counting restarts when the directory changes, the number type, start, step,
 * zero padding and separator text. An AddTextAction owned by the rule says where the text goes.
 * Value setters go through SetAndNotifyChanging, so each change is reported. The action object
 * stays the same instance for the life of the rule. Clone copies everything, including a new
 * action for the copy, and CreateProcessor passes the rule to Processor_NumbersAdd.
 */
using System;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;


namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    /// <summary>
    /// Adds incremental numbers to the filename.
    /// </summary>
    public class Rule_NumbersAdd : FileWranglerule
    {
        #region Variables
        /// <summary>
        /// The first sort key defaults to Name and the second to DateModified. The third key and
        /// all three directions have no initializer, so they start at their enum's zero value.
        /// </summary>
        private SortColumn _sortColumn1 = SortColumn.Name;
        private SortDirection _sortDirection1;
        private SortColumn _sortColumn2 = SortColumn.DateModified;
        private SortDirection _sortDirection2;
        private SortColumn _sortColumn3;
        private SortDirection _sortDirection3;
        /// <summary>
        /// Off by default, since a bool field starts as false.
        /// </summary>
        private bool _bResetOnDirChange;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        private NumberTypes _numberType;
        /// <summary>
        /// Start and Step both default to 1. Their setters do not clamp, so zero or negative values
        /// are stored as given.
        /// </summary>
        private int _nStart = 1;
        private int _nStep = 1;
        /// <summary>
        /// Defaults to 1, and the ZeroPadding setter keeps it at zero or more.
        /// </summary>
        private int _nZeroPadding = 1;
        /// <summary>
        /// The default separator text is a hyphen with a space on each side.
        /// </summary>
        private string _strTextPadding = " - ";
        /// <summary>
        /// Readonly and owned by this rule; the rule passes itself to the action, which is exposed
        /// through Position, whose setter copies into it.
        /// </summary>
        private readonly AddTextAction _ataAdd;
        #endregion

        #region Constructors
        public Rule_NumbersAdd() : base() 
        {
            // The action is created here with this rule as its owner. Because the field is
            // readonly, this instance belongs to the rule for its whole life.
            _ataAdd = new AddTextAction(this);
        }
        private Rule_NumbersAdd(Rule_NumbersAdd ruleCopy) : base(ruleCopy)
        {
            _sortColumn1 = ruleCopy.SortColumn1;
            _sortDirection1 = ruleCopy.SortDirection1;
            _sortColumn2 = ruleCopy.SortColumn2;
            _sortDirection2 = ruleCopy.SortDirection2;
            _sortColumn3 = ruleCopy.SortColumn3;
            _sortDirection3 = ruleCopy.SortDirection3;
            _bResetOnDirChange = ruleCopy.ResetOnDirChange;
            _numberType = ruleCopy.NumberType;
            _nStart = ruleCopy.Start;
            _nStep = ruleCopy.Step;
            _nZeroPadding = ruleCopy.ZeroPadding;
            _strTextPadding = ruleCopy.TextPadding;
            // Builds a new AddTextAction, owned by the copy, from the source's Position. As a
            // result the two rules never share one action object.
            _ataAdd = new AddTextAction(this, ruleCopy.Position);
        }
        #endregion

        #region Methods
        #region Rule Overrides
        [XmlIgnore]
        public override RuleTypeOperator RuleType
        {
            get { return RuleTypeOperator.NumbersAdd; }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get { return "Add Numbers"; }
        }
        #endregion

        #region Properties
        public SortColumn SortColumn1
        {
            get { return _sortColumn1; }
            set {  SetAndNotifyChanging(ref _sortColumn1, value, "SortColumn1", NotifyChanging, NotifyChanged); }
        }

        public SortDirection SortDirection1
        {
            get { return _sortDirection1; }
            set { SetAndNotifyChanging(ref _sortDirection1, value, "SortDirection1", NotifyChanging, NotifyChanged); }
        }

        public SortColumn SortColumn2
        {
            get { return _sortColumn2; }
            set { SetAndNotifyChanging(ref _sortColumn2, value, "SortColumn2", NotifyChanging, NotifyChanged); }
        }

        public SortDirection SortDirection2
        {
            get { return _sortDirection2; }
            set { SetAndNotifyChanging(ref _sortDirection2, value, "SortDirection2", NotifyChanging, NotifyChanged); }
        }

        public SortColumn SortColumn3
        {
            get { return _sortColumn3; }
            set { SetAndNotifyChanging(ref _sortColumn3, value, "SortColumn3", NotifyChanging, NotifyChanged); }
        }

        public SortDirection SortDirection3
        {
            get { return _sortDirection3; }
            set { SetAndNotifyChanging(ref _sortDirection3, value, "SortDirection3", NotifyChanging, NotifyChanged); }
        }

        public bool ResetOnDirChange
        {
            get { return _bResetOnDirChange; }
            set { SetAndNotifyChanging(ref _bResetOnDirChange, value, "ResetOnDirChange", NotifyChanging, NotifyChanged); }
        }

        public NumberTypes NumberType
        {
            get { return _numberType; }
            set { SetAndNotifyChanging(ref _numberType, value, "NumberType", NotifyChanging, NotifyChanged); }
        }
        
        public int Start
        {
            get { return _nStart; }
            set { SetAndNotifyChanging(ref _nStart, value, "Start", NotifyChanging, NotifyChanged); }
        }

        public int Step
        {
            get { return _nStep; }
            set { SetAndNotifyChanging(ref _nStep, value, "Step", NotifyChanging, NotifyChanged); }
        }

        public int ZeroPadding
        {
            get { return _nZeroPadding; }
            set
            {
                // Negative input is clamped before the change check; for example, setting -3
                // stores and reports 0.
                value = Math.Max(0, value);
                SetAndNotifyChanging(ref _nZeroPadding, value, "ZeroPadding", NotifyChanging, NotifyChanged);
            }
        }

        public string TextPadding
        {
            get { return _strTextPadding; }
            set { SetAndNotifyChanging(ref _strTextPadding, value, "TextPadding", NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// The setter copies the action's contents into the existing instance rather than replacing
        /// it, so XmlSerializer saves and restores them.
        /// </summary>
        public AddTextAction Position
        {
            get { return _ataAdd; }
            // No SetAndNotifyChanging call is made here, and the reference held in _ataAdd never
            // changes; only its contents are replaced.
            set { _ataAdd.CopyFrom(value); }
        }
        #endregion
        #region AbstractRule Members
        /// <summary>
        /// Goes through the private copy constructor, which is the only way outside code can
        /// duplicate this rule.
        /// </summary>
        public override object Clone()
        {
            return new Rule_NumbersAdd(this);
        }

        /// <summary>
        /// Each call creates a new Processor_NumbersAdd and passes it this rule.
        /// </summary>
        public override ProcessorBase CreateProcessor()
        {
            return new Processor_NumbersAdd(this);
        }
        #endregion
        #endregion
    }
}
