/*
 * Holds the two settings of a text-encoding rename rule, an encoding type and an on/off flag. It
 * also supplies the rule's identity, a copy through Clone and a Processor_HTMLEncode through
 * CreateProcessor.
 */
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;


namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    /// <summary>
    /// HTML Encodes a file name so it can be used in any browser without issue.
    /// </summary>
    public class Rule_HTMLEncode : FileWranglerule
    {
        #region Variables
        private bool _bEncode = true;
        /// <summary>
        /// Has no initializer, so a new rule starts at the enum's zero value.
        /// </summary>
        private EncodingType _encodingType;
        #endregion

        #region Constructors
        public Rule_HTMLEncode(): base() { }
        /// <summary>
        /// Private, so copies are made only through Clone. It copies both settings from the
        /// source's properties without raising notifications.
        /// </summary>
        private Rule_HTMLEncode(Rule_HTMLEncode ruleCopy) : base(ruleCopy)
        {
            _encodingType = ruleCopy.Encoding;
            _bEncode = ruleCopy.Encode;
        }
        #endregion

        #region Methods
        #region Rule Overrides
        [XmlIgnore]
        public override RuleTypeOperator RuleType
        {
            get { return RuleTypeOperator.HtmlEncode; }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get { return "Encode Text"; }
        }
        #endregion

        #region Properties
        public EncodingType Encoding
        {
            get { return _encodingType; }
            set { SetAndNotifyChanging(ref _encodingType, value, "Encoding", NotifyChanging, NotifyChanged); }
        }

        public bool Encode
        {
            get { return _bEncode; }
            set { SetAndNotifyChanging(ref _bEncode, value, "Encode", NotifyChanging, NotifyChanged); }
        }
        #endregion

        #region AbstractRule Members
        public override object Clone()
        {
            return new Rule_HTMLEncode(this);
        }

        /// <summary>
        /// Each call creates a new Processor_HTMLEncode and passes it this rule.
        /// </summary>
        public override ProcessorBase CreateProcessor()
        {
            return new Processor_HTMLEncode(this);
        }
        #endregion
        #endregion
    }
}
