/*
 * Configures the Add Text rule: the text to insert and an AddTextAction that sets where it goes.
 * Clone gives the copy its own AddTextAction built from the source's Position, and CreateProcessor
 * passes the rule to a new Processor_TextAdd.
 */
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_TextAdd : FileWranglerule
    {
        private string				_strText = "Text to Insert";

        private readonly AddTextAction		_ataAdd;

        public Rule_TextAdd()
        {
            _ataAdd = new AddTextAction(this);
        }

        private Rule_TextAdd(Rule_TextAdd ruleCopy) : base(ruleCopy)
        {
            _strText			= ruleCopy.Text;

            _ataAdd				= new AddTextAction(this, ruleCopy.Position);
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.TextAdd;

        [XmlIgnore]
        public override string TypeName => "Add Text";

        public string Text
        {
            get => _strText;
            set => this.SetAndNotifyChanging(ref _strText, value, nameof(Text), NotifyChanging, NotifyChanged);
        }

        /// <summary>
        /// The backing field is readonly, so assigning Position copies the value into the existing
        /// instance through CopyFrom instead of swapping objects.
        /// </summary>
        public AddTextAction Position { get => _ataAdd; set => _ataAdd.CopyFrom(value); }

        public override bool CanExecute()
        {
            // Empty text is accepted only when the action is Replace; with any other action an
            // empty Text fails.
            return base.CanExecute()
                && (!string.IsNullOrEmpty(_strText)
                || _ataAdd.TextAction == AddTextAction.Action.Replace);
        }

		public override object Clone()
		{
			return new Rule_TextAdd(this);
		}

        public override ProcessorBase CreateProcessor() => new Processor_TextAdd(this);
    }
}
