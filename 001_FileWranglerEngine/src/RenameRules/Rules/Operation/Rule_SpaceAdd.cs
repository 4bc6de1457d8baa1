/*
 * Configures the Add Space rule: a character class, an optional string of specific characters, and
 * a Placement choice. Property changes go through SetAndNotifyChanging. Clone copies all three
 * settings through the private copy constructor, and CreateProcessor passes the rule to a new
 * Processor_SpaceAdd.
 */
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_SpaceAdd : FileWranglerule
    {
        private Placement			_pExpWhere;
        private string				_strSpecificChars = "-";
        /// <summary>
        /// Defaults to capital letters. UseSpecificCharacters is true only when this holds
        /// CharacterClass.SpecificCharacters, and SpecificCharacters is preset to "-".
        /// </summary>
        private CharacterClass		_ccExpSource = CharacterClass.CapitalLetters;

        public Rule_SpaceAdd()
        {
        }

        private Rule_SpaceAdd(Rule_SpaceAdd ruleCopy) : base(ruleCopy)
        {
            _strSpecificChars	= ruleCopy.SpecificCharacters;
            _ccExpSource		= ruleCopy.ExpandSource;
            _pExpWhere			= ruleCopy.ExpandWhere;
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.SpaceAdd;

        [XmlIgnore]
        public override string TypeName => "Add Space";

        public CharacterClass ExpandSource
        {
            get => _ccExpSource;
            set
            {
                // UseSpecificCharacters is computed from this field and has no setter, so it gets
                // its own change notice here whenever the set reports a change; without this,
                // anything bound to it would keep its old value.
                if (this.SetAndNotifyChanging(ref _ccExpSource, value, nameof(ExpandSource), NotifyChanging, NotifyChanged))
                {
                    RaisePropertyChanged(nameof(UseSpecificCharacters));
                }
            }
        }

        public string SpecificCharacters
        {
            get => _strSpecificChars;
            set => this.SetAndNotifyChanging(ref _strSpecificChars, value, nameof(SpecificCharacters), NotifyChanging, NotifyChanged);
        }

        public Placement ExpandWhere
        {
            get => _pExpWhere;
            set => this.SetAndNotifyChanging(ref _pExpWhere, value, nameof(ExpandWhere), NotifyChanging, NotifyChanged);
        }

        public bool UseSpecificCharacters => _ccExpSource == CharacterClass.SpecificCharacters;

		public override object Clone()
        {
            return new Rule_SpaceAdd(this);
        }

        public override ProcessorBase CreateProcessor() => new Processor_SpaceAdd(this);
    }
}
