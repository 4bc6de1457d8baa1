using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using System.Xml.Serialization;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    /// <summary>
    /// This rule changes the extension of the name
    /// </summary>
    public class Rule_ChangeExtension : FileWranglerule
    {
        /// <summary>
        /// Specific rule values
        /// </summary>
        private ExtensionAction _extensionAction = ExtensionAction.SetIfEmpty;
        private string _strNewExtension = "txt";

        public Rule_ChangeExtension()
        {
            // Force to extension
            this.AppliesTo = FileNamePart.Extension;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        private Rule_ChangeExtension(Rule_ChangeExtension ruleCopy)
            : base(ruleCopy)
        {
            _extensionAction = ruleCopy.Change;
            _strNewExtension = ruleCopy.NewExtension;
        }

        /// <summary>
        /// Get the rule type
        /// </summary>
        [XmlIgnore]
        public override RuleTypeOperator RuleType { get { return RuleTypeOperator.ChangeExtension; } }

        /// <summary>
        /// Get the name
        /// </summary>
        [XmlIgnore]
        public override string TypeName { get { return "Change Extension"; } }

        /// <summary>
        /// The part of the file name to change the name of
        /// </summary>
        [XmlAttribute]
        public override FileNamePart AppliesTo
        {
            get { return base.AppliesTo; }
            // Any value given is ignored and Extension is stored, so XML loading or the UI can
            // never move this rule to another part.
            set { base.AppliesTo = FileNamePart.Extension; }
        }

        /// <summary>
        /// Flag indicating if the applies to property can be changed
        /// </summary>
        public override bool CanChangeAppliesTo
        {
            get { return false; }
        }

        /// <summary>
        /// The type of extension change to make
        /// </summary>
        public ExtensionAction Change
        {
            get { return _extensionAction; }
            set { SetAndNotifyChanging(ref _extensionAction, value, nameof(Change), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// This is the extension value to set
        /// </summary>
        public string NewExtension
        {
            get { return _strNewExtension; }
            set { SetAndNotifyChanging(ref _strNewExtension, value, nameof(NewExtension), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// Check if we can be executed
        /// </summary>
        public override bool CanExecute()
        {
            // With no extension text, only the Remove action can run; for example SetIfEmpty with
            // an empty NewExtension makes the rule not executable.
            return base.CanExecute() && (string.IsNullOrEmpty(_strNewExtension) == false || _extensionAction == ExtensionAction.Remove);
        }

        /// <summary>
        /// Clone this rule
        /// </summary>
        public override object Clone()
        {
            return new Rule_ChangeExtension(this);
        }

        /// <summary>
        /// Create a rule processor
        /// </summary>
        public override ProcessorBase CreateProcessor()
        {
            return new Processor_ChangeExtension(this);
        }
    }
}
