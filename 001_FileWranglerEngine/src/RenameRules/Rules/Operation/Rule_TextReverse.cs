/*
 * Holds the settings for reversing text: an action, plus an offset and a length used by every
 * action except All. Offset and Length are clamped to zero or more. CanExecute needs a positive
 * length unless the whole text is reversed, and CreateProcessor passes the rule to
 * Processor_TextReverse.
 */
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using FileWrangler.Engine.RenameRules.Rules;
using System;
using System.Xml.Serialization;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_TextReverse : FileWranglerule
    {
        private ReverseAction _reverseAction;

        private int _nOffset;
        private int _nLength;

        public Rule_TextReverse() : base()
        {

        }

        /// <summary>
        /// Private and used by Clone; copies the action, offset and length.
        /// </summary>
        private Rule_TextReverse(Rule_TextReverse ruleCopy)
            : base(ruleCopy)
        {
            _reverseAction = ruleCopy.Action;

            _nOffset = ruleCopy.Offset;
            _nLength = ruleCopy.Length;
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType
        {
            get { return RuleTypeOperator.TextReverse; }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get { return "Reverse Text"; }
        }

        public ReverseAction Action
        {
            get { return _reverseAction; }
            set
            {
                // UseOffsetLength depends on the action, so its change is announced only when
                // SetAndNotifyChanging reports that the action changed.
                if (this.SetAndNotifyChanging(ref _reverseAction, value, "Action", NotifyChanging, NotifyChanged))
                    RaisePropertyChanged("UseOffsetLength");
            }
        }

        public int Offset
        {
            get { return _nOffset; }
            set
            {
                // Negative input becomes 0, so -3 is stored as 0.
                value = Math.Max(0, value);
                this.SetAndNotifyChanging(ref _nOffset, value, "Offset", NotifyChanging, NotifyChanged);
            }
        }

        public int Length
        {
            get { return _nLength; }
            set
            {
                value = Math.Max(0, value);
                this.SetAndNotifyChanging(ref _nLength, value, "Length", NotifyChanging, NotifyChanged);
            }
        }

        public bool UseOffsetLength
        {
            // False only for All, which ignores offset and length.
            get { return _reverseAction != ReverseAction.All; }
        }

        public override bool CanExecute()
        {
            // Example: any action other than All with Length 0 cannot run, while All runs whatever
            // Length holds.
            return base.CanExecute() && (
                _reverseAction == ReverseAction.All ||
                _nLength > 0
                );
        }

        public override object Clone()
        {
            return new Rule_TextReverse(this);
        }

        public override ProcessorBase CreateProcessor()
        {
            return new Processor_TextReverse(this);
        }
    }
}
