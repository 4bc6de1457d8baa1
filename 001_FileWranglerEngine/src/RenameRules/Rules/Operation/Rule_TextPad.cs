/*
 * Configures the Pad Text rule: a PadAction, a padding string, and a minimum length clamped to
 * zero or more. CanExecute accepts only a one-character padding string together with a minimum
 * length above zero. Clone copies the three settings through the private copy constructor, and
 * CreateProcessor passes the rule to a new Processor_TextPad.
 */
using System;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_TextPad : FileWranglerule
    {
        private PadAction	_padAction;
        /// <summary>
        /// Padding defaults to one space but MinLength defaults to 0, so a new rule cannot run
        /// until MinLength is raised.
        /// </summary>
        private string			_strPad = " ";
        private int			_nMinLength;

        public Rule_TextPad()
        {
        }

        private Rule_TextPad(Rule_TextPad ruleCopy) : base(ruleCopy)
        {
            _padAction			= ruleCopy.Action;
            _strPad				= ruleCopy.PaddingChar;
            _nMinLength			= ruleCopy.MinLength;
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.TextPad;

        [XmlIgnore]
        public override string TypeName => "Pad Text";

        public PadAction Action
        {
            get => _padAction;
			set => this.SetAndNotifyChanging(ref _padAction, value, nameof(Action), NotifyChanging, NotifyChanged);
		}

        public string PaddingChar
        {
            get => _strPad;
			set => this.SetAndNotifyChanging(ref _strPad, value, nameof(PaddingChar), NotifyChanging, NotifyChanged);
		}

        public int MinLength
        {
            get => _nMinLength;
			set
			{
                value = Math.Max(0, value);
                this.SetAndNotifyChanging(ref _nMinLength, value, nameof(MinLength), NotifyChanging, NotifyChanged);
			}
		}

        public override bool CanExecute()
        {
            // PaddingChar is a string, so its length is checked here. "ab" or an empty string
            // fails, and so does a MinLength of 0.
            return base.CanExecute()
                && (!string.IsNullOrEmpty(_strPad)
                && _strPad.Length == 1
                && _nMinLength > 0);
        }

        public override object Clone()
        {
            return new Rule_TextPad(this);
        }

        public override ProcessorBase CreateProcessor() => new Processor_TextPad(this);
    }
}
