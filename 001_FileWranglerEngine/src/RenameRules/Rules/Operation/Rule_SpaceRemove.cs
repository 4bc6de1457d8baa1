/*
 * Configures the Remove Space rule, whose settings fall into three groups. There are flags for
 * removing tabs, RemoveCrnl and other characters; a character set to trim at the front and the
 * end; and a centre action with the text to collapse to. Each setter goes through
 * SetAndNotifyChanging. The class adds no CanExecute condition of its own, so only the base check
 * decides whether the rule can run. Clone copies all eight settings through the private copy
 * constructor, and CreateProcessor passes the rule to a new Processor_SpaceRemove.
 */
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_SpaceRemove : FileWranglerule
    {
        /// <summary>
        /// All three removal flags default to true.
        /// </summary>
        private bool		_bRemoveTabs = true;
        private bool		_bRemoveCrnl = true;
        private bool		_bRemoveOther = true;

        /// <summary>
        /// Trimming defaults to a single space at both the front and the end; TrimCharacters holds
        /// a string rather than a char, so it can store more than one character.
        /// </summary>
        private string		_strTrim = " ";
        private bool		_bTrimFront = true;
        private bool		_bTrimEnd = true;

        /// <summary>
        /// The centre defaults to TrimCentre.Collapse, with a single space as the collapse text
        /// held in CentreCollapseTo.
        /// </summary>
        private TrimCentre _teAction = TrimCentre.Collapse;
        private string	_strCollapseTo = " ";

		public Rule_SpaceRemove()
        {
        }

        /// <summary>
        /// Writes fields directly and bypasses the setters, so none of their SetAndNotifyChanging
        /// calls run while the copy is built.
        /// </summary>
        private Rule_SpaceRemove(Rule_SpaceRemove ruleCopy) : base(ruleCopy)
        {
            _bRemoveTabs		= ruleCopy.RemoveTabs;
            _bRemoveCrnl		= ruleCopy.RemoveCrnl;
            _bRemoveOther		= ruleCopy.RemoveOther;

            _strTrim			= ruleCopy.TrimCharacters;
            _bTrimFront			= ruleCopy.TrimFront;
            _bTrimEnd			= ruleCopy.TrimEnd;

            _teAction			= ruleCopy.CentreAction;
            _strCollapseTo		= ruleCopy.CentreCollapseTo;
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.SpaceRemove;

        [XmlIgnore]
        public override string TypeName => "Remove Space";

        public bool RemoveTabs
        {
            get => _bRemoveTabs;
            set => this.SetAndNotifyChanging(ref _bRemoveTabs, value, nameof(RemoveTabs), NotifyChanging, NotifyChanged);
        }

        public bool RemoveCrnl
        {
            get => _bRemoveCrnl;
            set => this.SetAndNotifyChanging(ref _bRemoveCrnl, value, nameof(RemoveCrnl), NotifyChanging, NotifyChanged);
        }

        public bool RemoveOther
        {
            get => _bRemoveOther;
            set => this.SetAndNotifyChanging(ref _bRemoveOther, value, nameof(RemoveOther), NotifyChanging, NotifyChanged);
        }

        public string TrimCharacters
        {
            get => _strTrim;
            set => this.SetAndNotifyChanging(ref _strTrim, value, nameof(TrimCharacters), NotifyChanging, NotifyChanged);
        }

        public bool TrimFront
        {
            get => _bTrimFront;
            set => this.SetAndNotifyChanging(ref _bTrimFront, value, nameof(TrimFront), NotifyChanging, NotifyChanged);
        }

        public bool TrimEnd
        {
            get => _bTrimEnd;
            set => this.SetAndNotifyChanging(ref _bTrimEnd, value, nameof(TrimEnd), NotifyChanging, NotifyChanged);
        }

        public TrimCentre CentreAction
        {
            get => _teAction;
            set => this.SetAndNotifyChanging(ref _teAction, value, nameof(CentreAction), NotifyChanging, NotifyChanged);
        }

        public string CentreCollapseTo
        {
            get => _strCollapseTo;
            set => this.SetAndNotifyChanging(ref _strCollapseTo, value, nameof(CentreCollapseTo), NotifyChanging, NotifyChanged);
        }

		public override object Clone()
        {
            return new Rule_SpaceRemove(this);
        }

        public override ProcessorBase CreateProcessor() => new Processor_SpaceRemove(this);
    }
}
