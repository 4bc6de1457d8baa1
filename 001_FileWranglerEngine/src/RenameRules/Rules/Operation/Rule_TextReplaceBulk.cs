/*
 * Holds the settings of a bulk replace: a list of key/value lookup entries plus case, whole-word,
 * accent and search-type options. Each setter reports through SetAndNotifyChanging with the rule's
 * NotifyChanging and NotifyChanged callbacks. Clone produces an independent rule with its own
 * entry list, and CreateProcessor hands this rule to Processor_TextReplaceBulk.
 */
using WelmeLio.Core.Text.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Model;
using FileWrangler.Engine.RenameRules.Rules;
using System.Xml.Serialization;

namespace FileWrangler.Engine.RenameRules.Rules.Operation
{
    public class Rule_TextReplaceBulk : FileWranglerule
    {
        /// <summary>
        /// Both constructors set this to a new list; the LookupItems setter swaps in a whole
        /// collection rather than editing this one.
        /// </summary>
        private LookupEntryCollection _lookupItemCollection;

        private bool _bMatchCase;
        private bool _bWholeWord;
        private bool _bIgnoreAccents;
        private SearchOptions _soOptions;

        public Rule_TextReplaceBulk()
            : base()
        {
            _lookupItemCollection = new LookupEntryCollection();
        }

        /// <summary>
        /// Private, so copying goes through Clone; the entry list is copied entry by entry, while
        /// the flags and the search type are copied by value.
        /// </summary>
        private Rule_TextReplaceBulk(Rule_TextReplaceBulk ruleCopy)
            : base(ruleCopy)
        {
            _lookupItemCollection = new LookupEntryCollection(ruleCopy._lookupItemCollection);
            _bMatchCase = ruleCopy.MatchCase;
            _bWholeWord = ruleCopy.WholeWord;
            _bIgnoreAccents = ruleCopy.IgnoreAccents;
            _soOptions = ruleCopy.SearchType;
        }

        /// <summary>
        /// Fixed by the class and marked XmlIgnore, so it is not written when the rule is
        /// serialized.
        /// </summary>
        [XmlIgnore]
        public override RuleTypeOperator RuleType
        {
            get { return RuleTypeOperator.LookupReplace; }
        }

        public override string TypeName
        {
            get { return "Replace from Lookup List"; }
        }

        /// <summary>
        /// The setter replaces the whole list in one notified change.
        /// </summary>
        public LookupEntryCollection LookupItems
        {
            get { return _lookupItemCollection; }
            set { this.SetAndNotifyChanging(ref _lookupItemCollection, value, "LookupItems", NotifyChanging, NotifyChanged); }
        }

        public bool MatchCase
        {
            get { return _bMatchCase; }
            set { this.SetAndNotifyChanging(ref _bMatchCase, value, "MatchCase", NotifyChanging, NotifyChanged); }
        }

        public bool WholeWord
        {
            get { return _bWholeWord; }
            set { this.SetAndNotifyChanging(ref _bWholeWord, value, "WholeWord", NotifyChanging, NotifyChanged); }
        }

        public bool IgnoreAccents
        {
            get { return _bIgnoreAccents; }
            set { this.SetAndNotifyChanging(ref _bIgnoreAccents, value, "IgnoreAccents", NotifyChanging, NotifyChanged); }
        }

        public SearchOptions SearchType
        {
            get { return _soOptions; }
            set { this.SetAndNotifyChanging(ref _soOptions, value, "SearchType", NotifyChanging, NotifyChanged); }
        }

        public override bool CanExecute()
        {
            // Only entries with a non-empty key count (an empty value removes the match), so a list
            // of blank rows leaves the rule unable to run.
            int nItemCount = _lookupItemCollection.Count(col => !String.IsNullOrEmpty(col.Key));

            // The rule also needs the base rule's own check to pass.
            return base.CanExecute() && nItemCount > 0;
        }

        public override object Clone()
        {
            return new Rule_TextReplaceBulk(this);
        }

        /// <summary>
        /// Each call creates a new processor from this rule.
        /// </summary>
        public override ProcessorBase CreateProcessor()
        {
            return new Processor_TextReplaceBulk(this);
        }
    }
}
