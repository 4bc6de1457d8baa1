/*
 * Configures the Split Name rule: the text to split on, a SplitAction and two positions kept at
 * zero or more. CanExecute uses the positions only for Move and Swap, which must name two
 * different positions. Clone copies through the private copy constructor, and CreateProcessor
 * passes the rule to a new Processor_SplitName.
 */
using System;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_SplitName : FileWranglerule
    {
        private SplitAction _saAction;

        private string _strSplitOn = "-";
        private int	_nPosition1;
        /// <summary>
        /// Position1 defaults to 0 and Position2 to 1, so a new rule set to Move or Swap passes the
        /// differing-positions check without edits.
        /// </summary>
        private int _nPosition2 = 1;

        public Rule_SplitName()
        {
        }

        private Rule_SplitName(Rule_SplitName ruleCopy) : base(ruleCopy)
        {
            _strSplitOn	= ruleCopy.SplitOn;
            _saAction	= ruleCopy.Action;
            _nPosition1	= ruleCopy.Position1;
            _nPosition2	= ruleCopy.Position2;
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.SplitName;

        [XmlIgnore]
        public override string TypeName => "Split Name";

        public string SplitOn
        {
            get => _strSplitOn;
            set => this.SetAndNotifyChanging(ref _strSplitOn, value, nameof(SplitOn), NotifyChanging, NotifyChanged);
        }

        public SplitAction Action
        {
            get => _saAction;
            set => this.SetAndNotifyChanging(ref _saAction, value, nameof(Action), NotifyChanging, NotifyChanged);
        }

        public int Position1
        {
            get => _nPosition1;
            set
            {
                // Negative input is clamped, so setting -3 stores 0; Position2 clamps the same
                // way.
                value = Math.Max(0, value);

                this.SetAndNotifyChanging(ref _nPosition1, value, nameof(Position1), NotifyChanging, NotifyChanged);
            }
        }

        public int Position2
        {
			get => _nPosition2;
			set
			{
				value = Math.Max(0, value);

				this.SetAndNotifyChanging(ref _nPosition2, value, nameof(Position2), NotifyChanging, NotifyChanged);
			}
        }

        public override bool CanExecute()
        {
            // Needs a non-empty SplitOn, and for Move or Swap the two positions must also differ.
            // Example: Swap with positions 2 and 2 fails, while any other action ignores the
            // positions.
            return base.CanExecute()
                && !string.IsNullOrEmpty(_strSplitOn)
                && ((_saAction != SplitAction.Move && _saAction != SplitAction.Swap)
                || _nPosition1 != _nPosition2);
        }

		public override object Clone()
		{
			return new Rule_SplitName(this);
		}

        public override ProcessorBase CreateProcessor() => new Processor_SplitName(this);
    }
}
