using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using System.Xml.Serialization;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    /// <summary>
    /// This rule changes the case of the name
    /// </summary>
    public class Rule_ChangeCase : FileWranglerule
    {
        /// <summary>
        /// Specific rule values
        /// </summary>
        private CaseChange _ccNewCase = CaseChange.Title;

        public Rule_ChangeCase()
        { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        private Rule_ChangeCase(Rule_ChangeCase ruleCopy)
            : base(ruleCopy)
        {
            // This copies NewCase; the base copy constructor has already copied the name, the
            // enabled flag and AppliesTo.
            _ccNewCase = ruleCopy.NewCase;
        }

        /// <summary>
        /// Get the rule type
        /// </summary>
        [XmlIgnore]
        public override RuleTypeOperator RuleType { get { return RuleTypeOperator.ChangeCase; } }

        /// <summary>
        /// Get the name
        /// </summary>
        [XmlIgnore]
        public override string TypeName { get { return "Change Case"; } }

        /// <summary>
        /// Get or set the type of case change to apply
        /// </summary>
        public CaseChange NewCase
        {
            get { return _ccNewCase; }
            set { SetAndNotifyChanging(ref _ccNewCase, value, nameof(NewCase), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// Clone this rule
        /// </summary>
        public override object Clone()
        {
            return new Rule_ChangeCase(this);
        }

        /// <summary>
        /// Create a rule processor
        /// </summary>
        public override ProcessorBase CreateProcessor()
        {
            return new Processor_ChangeCase(this);
        }

        /// <summary>
        /// The default case set in the field above is Title.
        /// </summary>
        public enum CaseChange
        {
            Upper,
            Lower,
            Sentence,
            Title,
            Capitalise
        }
    }
}
