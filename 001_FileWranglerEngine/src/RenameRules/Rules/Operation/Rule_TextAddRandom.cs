/*
 * Configures the Add Random Text rule. It holds a length range, four character classes that each
 * have an include flag and an integer weight, padding text, and an AddTextAction for placement.
 * The MinLength and MaxLength setters clamp each bound against fixed limits and, outside loading,
 * against each other, so the order in which they are set matters. CanExecute requires at least one
 * class that is both included and weighted above zero. Clone copies fields directly through the
 * private copy constructor, and CreateProcessor passes the rule to a new Processor_TextAddRandom.
 */
using System;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_TextAddRandom : FileWranglerule
    {
        /// <summary>
        /// The default length range is 10 to 20.
        /// </summary>
        private int	 _intMinLength = 10;
        private int _intMaxLength = 20;

        /// <summary>
        /// Each character class pairs an include flag with an int weight that has no clamp. The
        /// default weights are 100 for upper case, 100 for lower case, 40 for numbers and 20 for
        /// punctuation.
        /// </summary>
        private bool _bCharsIncludeUpper = true;
        private int _decCharsWeightUpper = 100;

        private bool _bCharsIncludeLower = true;
        private int _decCharsWeightLower = 100;

        private bool _bNumbersInclude = true;
        private int _decNumbersWeight = 40;

        private bool _bPunctuationInclude = true;
        private int _decPunctuationWeight = 20;

        /// <summary>
        /// Padding text defaults to " - ".
        /// </summary>
        private string			_strTextPadding = " - ";

        private readonly AddTextAction		_ataAdd;

        public Rule_TextAddRandom()
        {
            _ataAdd = new AddTextAction(this);
        }

        private Rule_TextAddRandom(Rule_TextAddRandom ruleCopy) : base(ruleCopy)
        {
            // Fields are copied directly instead of through MinLength and MaxLength, because those
            // setters clamp against the copy's own defaults. For example, a source with min 30 and
            // max 50 could have its min capped at the copy's default max of 20 before the max was
            // set.
            _intMinLength				= ruleCopy._intMinLength;
            _intMaxLength				= ruleCopy._intMaxLength;
            _bCharsIncludeUpper			= ruleCopy._bCharsIncludeUpper;
            _decCharsWeightUpper		= ruleCopy._decCharsWeightUpper;
            _bCharsIncludeLower			= ruleCopy._bCharsIncludeLower;
            _decCharsWeightLower		= ruleCopy._decCharsWeightLower;
            _bNumbersInclude			= ruleCopy._bNumbersInclude;
            _decNumbersWeight			= ruleCopy._decNumbersWeight;
            _bPunctuationInclude		= ruleCopy._bPunctuationInclude;
            _decPunctuationWeight		= ruleCopy._decPunctuationWeight;
            _strTextPadding				= ruleCopy._strTextPadding;

            _ataAdd = new AddTextAction(this, ruleCopy.Position);
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.TextAddRandom;

        [XmlIgnore]
        public override string TypeName => "Add Random Text";

        public int MinLength
        {
			get => _intMinLength;
			set
			{
                // The minimum is kept at 1 or more and, once the rule is in a rule set that is not
                // loading, never above the current maximum. Setting 50 while the max is 20 stores 20.
                value = Math.Max(1, value);
                // While loading, the cross-check against the maximum is skipped, so saved min and
                // max values can be restored in either order; only the lower bound of 1 applies
                // then.
                if (!this.IsLoading(true))
                    value = Math.Min(_intMaxLength, value);
                this.SetAndNotifyChanging(ref _intMinLength, value, nameof(MinLength), NotifyChanging, NotifyChanged);
			}
		}

        public int MaxLength
        {
            get => _intMaxLength;
			set
			{
                // The maximum is capped at 100 and, outside loading, never below the current minimum.
                // So to raise both bounds, set the max first, then the min.
                value = Math.Min(100, value);
                // This check is likewise skipped while loading, which leaves only the cap of 100;
                // for example, a saved max of 150 is read back as 100.
                if (!this.IsLoading(true))
                    value = Math.Max(_intMinLength, value);
                this.SetAndNotifyChanging(ref _intMaxLength, value, nameof(MaxLength), NotifyChanging, NotifyChanged);
			}
		}

        public bool IncludeCharactersUpper
        {
			get => _bCharsIncludeUpper;
			set => this.SetAndNotifyChanging(ref _bCharsIncludeUpper, value, nameof(IncludeCharactersUpper), NotifyChanging, NotifyChanged);
		}

        public int CharactersWeightUpper
        {
            get => _decCharsWeightUpper;
            set => this.SetAndNotifyChanging(ref _decCharsWeightUpper, value, nameof(CharactersWeightUpper), NotifyChanging, NotifyChanged);
        }

        public bool IncludeCharactersLower
        {
			get => _bCharsIncludeLower;
			set => this.SetAndNotifyChanging(ref _bCharsIncludeLower, value, nameof(IncludeCharactersLower), NotifyChanging, NotifyChanged);
		}

        public int CharactersWeightLower
        {
            get => _decCharsWeightLower;
            set => this.SetAndNotifyChanging(ref _decCharsWeightLower, value, nameof(CharactersWeightLower), NotifyChanging, NotifyChanged);
        }

        public bool IncludeNumbers
        {
			get => _bNumbersInclude;
			set => this.SetAndNotifyChanging(ref _bNumbersInclude, value, nameof(IncludeNumbers), NotifyChanging, NotifyChanged);
		}

        public int NumbersWeight
        {
            get => _decNumbersWeight;
            set => this.SetAndNotifyChanging(ref _decNumbersWeight, value, nameof(NumbersWeight), NotifyChanging, NotifyChanged);
        }

        public bool IncludePunctuation
        {
			get => _bPunctuationInclude;
			set => this.SetAndNotifyChanging(ref _bPunctuationInclude, value, nameof(IncludePunctuation), NotifyChanging, NotifyChanged);
		}

        public int PunctuationWeight
        {
            get => _decPunctuationWeight;
            set => this.SetAndNotifyChanging(ref _decPunctuationWeight, value, nameof(PunctuationWeight), NotifyChanging, NotifyChanged);
        }

        public string TextPadding
        {
            get => _strTextPadding;
            set => this.SetAndNotifyChanging(ref _strTextPadding, value, nameof(TextPadding), NotifyChanging, NotifyChanged);
        }

        /// <summary>
        /// Same readonly pattern as the other rules: assigning copies into the existing
        /// AddTextAction.
        /// </summary>
        public AddTextAction Position { get => _ataAdd; set => _ataAdd.CopyFrom(value); }

        public override bool CanExecute()
        {
            // At least one class must be both included and weighted above zero. Example: including
            // only numbers with NumbersWeight 0 fails, while also including lower case at weight
            // 100 passes.
            return base.CanExecute() && ((_bCharsIncludeUpper && _decCharsWeightUpper > 0) || (_bCharsIncludeLower && _decCharsWeightLower > 0) || (_bNumbersInclude && _decNumbersWeight > 0) || (_bPunctuationInclude && _decPunctuationWeight > 0));
        }

        public override object Clone()
        {
            return new Rule_TextAddRandom(this);
        }

        public override ProcessorBase CreateProcessor() => new Processor_TextAddRandom(this);
    }
}
