/*
 * Configures the Add Path Name rename rule. It holds which end of the path to anchor on, an offset
 * and a length, padding text, and an AddTextAction that sets where the text is placed. Each
 * editable setter goes through SetAndNotifyChanging with the rule's NotifyChanging and
 * NotifyChanged callbacks. Clone builds a separate rule through the private copy constructor.
 * CreateProcessor passes the rule to a new Processor_PathNameAdd.
 */
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_PathNameAdd : FileWranglerule
    {
        private int			_nOffset;

        /// <summary>
        /// Readonly, so the instance created in each constructor stays with the rule for its whole
        /// life; the Position setter copies into it instead of replacing it.
        /// </summary>
        private readonly AddTextAction	_ataAdd;

        /// <summary>
        /// Defaults are a length of 1, anchored at TextAnchor.End, with " - " as padding.
        /// </summary>
        private int				_nLength = 1;
        private TextAnchor			_ancPathAnchor = TextAnchor.End;
        private string				_strTextPadding = " - ";

        public Rule_PathNameAdd()
        {
            _ataAdd = new AddTextAction(this);

            // Unlike the other rules here, this one sets its AppliesTo target to
            // FileNamePart.FileName at construction.
            AppliesTo = FileNamePart.FileName;
        }

        private Rule_PathNameAdd(Rule_PathNameAdd ruleCopy) : base(ruleCopy)
        {
            _nOffset			= ruleCopy.Offset;
            _nLength			= ruleCopy.Length;
            _ancPathAnchor		= ruleCopy.ApplyTo;
            _strTextPadding		= ruleCopy.TextPadding;

            // The clone gets its own AddTextAction, bound to the clone and built from the source's
            // Position, rather than sharing the source's instance.
            _ataAdd				= new AddTextAction(this, ruleCopy.Position);
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.PathNameAdd;

        [XmlIgnore]
        public override string TypeName => "Add Path Name";

        public TextAnchor ApplyTo
        {
            get => _ancPathAnchor;
            set => this.SetAndNotifyChanging(ref _ancPathAnchor, value, nameof(ApplyTo), NotifyChanging, NotifyChanged);
        }
        /// <summary>
        /// Offset is stored as given, with no clamp to zero, unlike Offset in Rule_TextRemove.
        /// </summary>
        public int Offset
        {
            get => _nOffset;
            set => this.SetAndNotifyChanging(ref _nOffset, value, nameof(Offset), NotifyChanging, NotifyChanged);
        }

        public int Length
        {
            get => _nLength;
            set => this.SetAndNotifyChanging(ref _nLength, value, nameof(Length), NotifyChanging, NotifyChanged);
        }

        public string TextPadding
        {
            get => _strTextPadding;
            set => this.SetAndNotifyChanging(ref _strTextPadding, value, nameof(TextPadding), NotifyChanging, NotifyChanged);
        }

        public AddTextAction Position { get => _ataAdd; set => _ataAdd.CopyFrom(value); }

        public override bool CanExecute()
        {
            return base.CanExecute();
        }

        public override object Clone()
        {
            return new Rule_PathNameAdd(this);
        }

        public override ProcessorBase CreateProcessor() => new Processor_PathNameAdd(this);
    }
}
