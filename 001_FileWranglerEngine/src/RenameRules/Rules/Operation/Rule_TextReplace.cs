/*
 * Configures the Replace Text rule: a search string, its replacement, three matching flags, and a
 * SearchOptions value exposed as SearchType. Each setter goes through SetAndNotifyChanging, and
 * CanExecute accepts the rule when either string is non-empty. Clone copies all six settings
 * through the private copy constructor, and CreateProcessor passes the rule to a new
 * Processor_TextReplace.
 */
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_TextReplace : FileWranglerule
    {
        /// <summary>
        /// Both strings start empty rather than null, so a new rule fails CanExecute until one of
        /// them is filled in.
        /// </summary>
        private string		_strSearchFor = string.Empty;
        private string		_strReplaceWith = string.Empty;
        /// <summary>
        /// MatchCase, WholeWord and IgnoreAccents all default to false, and the search type starts
        /// at the SearchOptions default value.
        /// </summary>
        private bool		_bMatchCase;
        private bool		_bWholeWord;
        private bool		_bIgnoreAccents;

        private SearchOptions _soOptions;

        public Rule_TextReplace()
        {
        }

        private Rule_TextReplace(Rule_TextReplace ruleCopy) : base(ruleCopy)
        {
            _strSearchFor		= ruleCopy.SearchFor;
            _strReplaceWith		= ruleCopy.ReplaceWith;
            _bMatchCase			= ruleCopy.MatchCase;
            _bWholeWord			= ruleCopy.WholeWord;
            _bIgnoreAccents		= ruleCopy.IgnoreAccents;

            // The property is named SearchType, while the field and its type use SearchOptions.
            _soOptions			= ruleCopy.SearchType;
        }

        [XmlIgnore]
        public override RuleTypeOperator RuleType => RuleTypeOperator.TextReplace;

        [XmlIgnore]
        public override string TypeName => "Replace Text";

        public string SearchFor
        {
            get => _strSearchFor;
			set => this.SetAndNotifyChanging(ref _strSearchFor, value, nameof(SearchFor), NotifyChanging, NotifyChanged);
		}

        public string ReplaceWith
        {
            get => _strReplaceWith;
			set => this.SetAndNotifyChanging(ref _strReplaceWith, value, nameof(ReplaceWith), NotifyChanging, NotifyChanged);
		}

        public bool MatchCase
        {
			get => _bMatchCase;
			set => this.SetAndNotifyChanging(ref _bMatchCase, value, nameof(MatchCase), NotifyChanging, NotifyChanged);
		}

        public bool WholeWord
        {
			get => _bWholeWord;
			set => this.SetAndNotifyChanging(ref _bWholeWord, value, nameof(WholeWord), NotifyChanging, NotifyChanged);
		}

        public bool IgnoreAccents
        {
			get => _bIgnoreAccents;
			set => this.SetAndNotifyChanging(ref _bIgnoreAccents, value, nameof(IgnoreAccents), NotifyChanging, NotifyChanged);
		}

        public SearchOptions SearchType
        {
			get => _soOptions;
			set => this.SetAndNotifyChanging(ref _soOptions, value, nameof(SearchType), NotifyChanging, NotifyChanged);
		}

        public override bool CanExecute()
        {
            // The check fails only when both strings are empty. An empty SearchFor with a
            // non-empty ReplaceWith still passes, and so does a search with an empty replacement.
            return base.CanExecute()
                && (! string.IsNullOrEmpty(_strSearchFor)
                || ! string.IsNullOrEmpty(_strReplaceWith));
        }

        public override object Clone()
        {
            return new Rule_TextReplace(this);
        }

        public override ProcessorBase CreateProcessor() => new Processor_TextReplace(this);
    }
}
