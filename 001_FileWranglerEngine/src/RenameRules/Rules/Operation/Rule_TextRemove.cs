/*
 * Configures the Remove Text rule: a TextAnchorRemove anchor, plus an offset and a length that are
 * both clamped to zero or more. CanExecute needs a length above zero, and since Length defaults to
 * 0, a new rule cannot run until it is set. Clone copies the settings through the private copy
 * constructor, and CreateProcessor passes the rule to a new Processor_TextRemove.
 */
using System;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_TextRemove : FileWranglerule
    {
        private int						_nOffset;
        private int						_nLength;
        /// <summary>
        /// Defaults to TextAnchorRemove.RemoveFromFront, with offset and length both 0.
        /// </summary>
        private TextAnchorRemove		_taApplyTo = TextAnchorRemove.RemoveFromFront;

        public Rule_TextRemove()
        {
        }

        private Rule_TextRemove(Rule_TextRemove ruleCopy) : base(ruleCopy)
        {
            _taApplyTo			= ruleCopy.ApplyTo;
            _nOffset			= ruleCopy.Offset;
            _nLength			= ruleCopy.Length;
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.TextRemove;

        [XmlIgnore]
        public override string TypeName => "Remove Text";

        public TextAnchorRemove ApplyTo
        {
            get => _taApplyTo;
			set => this.SetAndNotifyChanging(ref _taApplyTo, value, nameof(ApplyTo), NotifyChanging, NotifyChanged);
		}

        public int Offset
        {
			get => _nOffset;
			set
			{
                // Negative input is clamped, so an Offset of -2 is stored as 0; Length clamps the
                // same way.
                value = Math.Max(0, value);
                this.SetAndNotifyChanging(ref _nOffset, value, nameof(Offset), NotifyChanging, NotifyChanged);
			}
		}

        public int Length
        {
            get => _nLength;
			set
			{
                value = Math.Max(0, value);
				this.SetAndNotifyChanging(ref _nLength, value, nameof(Length), NotifyChanging, NotifyChanged);
			}
		}

        public override bool CanExecute()
        {
            return base.CanExecute() && _nLength > 0;
        }

        public override object Clone()
        {
            return new Rule_TextRemove(this);
        }

        public override ProcessorBase CreateProcessor() => new Processor_TextRemove(this);
    }
}
