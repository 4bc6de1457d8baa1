using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules.Interface;
using FileWrangler.Engine.RenameRules.Processors;
using WelmeLio.Core.Common;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Rules.Operation.Model;
using FileWrangler.Engine.RenameRules.Rules.Operation;

namespace FileWrangler.Engine.RenameRules.Rules
{
    /// <summary>
    /// This class forms the base class for a rule
    /// </summary>
    [XmlInclude(typeof(LookupEntry))]
    [XmlInclude(typeof(Rule_ChangeCase))]
    [XmlInclude(typeof(Rule_ChangeExtension))]
    [XmlInclude(typeof(Rule_DateTimeAdd))]
    [XmlInclude(typeof(Rule_DateTimeReplace))]
    [XmlInclude(typeof(Rule_HTMLEncode))]
    [XmlInclude(typeof(Rule_NumbersAdd))]
    [XmlInclude(typeof(Rule_NumbersRemove))]
    [XmlInclude(typeof(Rule_NumbersReplace))]
    [XmlInclude(typeof(Rule_PathNameAdd))]
    [XmlInclude(typeof(Rule_SpaceAdd))]
    [XmlInclude(typeof(Rule_SpaceRemove))]
    [XmlInclude(typeof(Rule_SplitName))]
    [XmlInclude(typeof(Rule_TextAdd))]
    [XmlInclude(typeof(Rule_TextAddRandom))]
    [XmlInclude(typeof(Rule_TextPad))]
    [XmlInclude(typeof(Rule_TextRemove))]
    [XmlInclude(typeof(Rule_TextReplace))]
    [XmlInclude(typeof(Rule_TextReplaceBulk))]
    [XmlInclude(typeof(Rule_TextReverse))]
    public abstract class FileWranglerule : NotificationObject, IRenamingRule, ICloneable
    {
        /// <summary>
        /// The owner is null until a collection adds the rule, and NotifyChanging, NotifyChanged
        /// and RuleSet all read it without checking.
        /// </summary>
        private IRenamingRuleElement _ruleElement;
        private Guid _guidId;
        private string _strName;
        private FileNamePart _apApplies;
        private bool _bEnabled;
        /// <summary>
        /// The position is cached and filled on first read; the collection clears it whenever rules
        /// before it move.
        /// </summary>
        private int? _intIndex;
        /// <summary>
        /// The result of CanExecute is cached; any property change clears it through NotifyChanged.
        /// </summary>
        private bool? _isExecutable;

        protected FileWranglerule()
        {
            // Get a new ID
            _guidId = Guid.NewGuid();
            _strName = string.Empty;
            _bEnabled = true;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        protected FileWranglerule(FileWranglerule ruleCopy)
        {
            // Get a new ID
            _guidId = Guid.NewGuid();

            _strName = ruleCopy._strName;
            _bEnabled = ruleCopy._bEnabled;
            // Only the base settings are copied here; owner, index and executable state start
            // empty and are set when the copy is added.
            _apApplies = ruleCopy._apApplies;
        }

        /// <summary>
        /// Get the rule type
        /// </summary>
        [XmlIgnore]
        public abstract RuleTypeOperator RuleType { get; }

        /// <summary>
        /// Get the index of this rule
        /// </summary>
        [XmlIgnore]
        public int Index
        {
            get
            {
                if (_intIndex == null)
                {
                    if (_ruleElement is IRenamingRuleContainer ruleContainer)
                    {
                        // A rule that is not in its container gets -1 here, which shows as 0 once
                        // the +1 below is applied.
                        _intIndex = ruleContainer.IndexOf(this);
                    }
                    else
                    {
                        _intIndex = 0;
                    }
                }

                // The index is shown counting from one, so the first rule reports 1.
                return _intIndex.GetValueOrDefault() + 1;
            }
        }

        /// <summary>
        ///  Get is the rule is executable
        /// </summary>
        [XmlIgnore]
        public bool IsExecutable
        {
            get
            {
                // Create executable flag
                if (_isExecutable == null)
                {
                    _isExecutable = CanExecute();
                }

                // The cached flag is null only before the first read, so reading it never falls
                // back to the default.
                return _isExecutable.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Get the rule type description
        /// </summary>
        [XmlIgnore]
        public abstract string TypeName { get; }


        /// <summary>
        /// Get the rules unique id
        /// </summary>
        [XmlIgnore]
        public Guid ID
        {
            get { return _guidId; }
            private set { _guidId = value; }
        }

        /// <summary>
        /// The name of this rule
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_strName))
                {
                    // An empty name is replaced on first read, so an empty Name is never returned.
                    _strName = MakeNewRuleName();
                }
                return _strName;
            }
            set { SetAndNotifyChanging(ref _strName, value, nameof(Name), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// The part of the file name to change the name of
        /// </summary>
        [XmlAttribute]
        public virtual FileNamePart AppliesTo
        {
            get { return _apApplies; }
            set { SetAndNotifyChanging(ref _apApplies, value, nameof(AppliesTo), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// Flag indicating if the applies to property can be changed
        /// </summary>
        [XmlIgnore]
        public virtual bool CanChangeAppliesTo
        {
            get { return true; }
        }

        /// <summary>
        /// Is this rule enabled?
        /// </summary>
        [XmlAttribute]
        public bool Enabled
        {
            get { return _bEnabled; }
            set { SetAndNotifyChanging(ref _bEnabled, value, nameof(Enabled), NotifyChanging, NotifyChanged); }
        }

        /// <summary>
        /// Get the rule providor
        /// </summary>
        [XmlIgnore]
        public RenamingRules RuleSet
        {
            // Returns null when the root element is not a RenamingRules.
            get { return _ruleElement.GetRootElement() as RenamingRules; }
        }

        /// <summary>
        /// Get the parent
        /// </summary>
        [XmlIgnore]
        IRenamingRuleElement IRenamingRuleElement.Parent
        {
            get { return _ruleElement; }
        }

        /// <summary>
        /// Refresh the executable state of this rule
        /// </summary>
        void IRenamingRuleElement.RefreshExecutable()
        {
            this.RefreshExecutable();
        }

        /// <summary>
        /// Refresh the executable state of this rule
        /// </summary>
        protected void RefreshExecutable()
        {
            // The change is raised only when a cached value existed, so no one is told about a
            // value that was never read.
            if (_isExecutable != null)
            {
                _isExecutable = null;
                RaisePropertyChanged(nameof(IsExecutable));
            }
        }

        /// <summary>
        /// Is the rule executable
        /// </summary>
        public virtual bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Clone this rule
        /// </summary>
        public abstract object Clone();

        /// <summary>
        /// Create a rule processor
        /// </summary>
        public abstract ProcessorBase CreateProcessor();

        /// <summary>
        /// Make a new name for this rule
        /// </summary>
        /// <returns></returns>
        protected virtual string MakeNewRuleName()
        {
            return "New " + TypeName + " Rule";
        }

        /// <summary>
        /// Reset the sequence value
        /// </summary>
        protected internal void ResetIndex()
        {
            // As with the executable flag, nothing is raised if the index was never read.
            if (_intIndex != null)
            {
                _intIndex = null;
                RaisePropertyChanged(nameof(Index));
            }
        }

        /// <summary>
        /// Set the owning rule element
        /// </summary>
        internal void SetOwner(IRenamingRuleElement ruleElement)
        {
            _ruleElement = ruleElement;
        }

        /// <summary>
        /// Call back any value changes
        /// </summary>
        protected void NotifyChanging(string propertyName, object oldValue)
        {
            _ruleElement.GetRootElement()?.OnValueChanging(this, propertyName, oldValue);
        }

        /// <summary>
        /// Call back any value changes
        /// </summary>
        protected void NotifyChanged(string propertyName, object newValue)
        {
            // Reset any changes
            RefreshExecutable();

            _ruleElement.GetRootElement()?.OnValueChanged(this, propertyName);
        }
    }
}
