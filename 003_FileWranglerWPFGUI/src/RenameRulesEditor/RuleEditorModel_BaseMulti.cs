/*
 * Edits several rules of one type at once by collapsing each shared property into a single value.
 * The constructor collects the rules' values for each property: a field gets the common value when
 * all rules agree and null when they differ. Setting Name, AppliesTo or Enabled pushes the value
 * to every rule by property name inside one undo batch of the rule set. DataCleaner finds that
 * rule set lazily when no container was given. TargetCount records how many rules were passed in.
 */
using System.Collections.Generic;
using System.Linq;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.Text.Common;

namespace FileWrangler.WPFGUI.RenameRulesEditor
{
    public class RuleEditorModel_BaseMulti<TRule> : BaseComponentViewModel, IEditorPanelCleanerMulti where TRule : FileWranglerule
    {
        #region Constructor

        public RuleEditorModel_BaseMulti(ICleanerContainer documentContainer, TRule[] rulesEdit)
        {
            _documentContainer = documentContainer;
            _rulesEdit = rulesEdit;

            // Fields are set by name through a field setter rather than through properties, so
            // construction raises no notifications and writes nothing to the rules. With three
            // rules whose Enabled values are true, true and false, the set holds two values and
            // _bEnabled becomes null.
            UpdateMultiField(this, nameof(_typeName), _rulesEdit.Select(r => r.TypeName), null);
            UpdateMultiField(this, nameof(_name), _rulesEdit.Select(r => r.Name), null);
            UpdateMultiField(this, nameof(_apApplies), _rulesEdit.Select(r => (FileNamePart?)r.AppliesTo), null);
            UpdateMultiField(this, nameof(_bEnabled), Rules.Select(r => (bool?)r.Enabled), null);

            _targetCount = rulesEdit.Length;
        }

        #endregion // Constructor

        #region BaseObject Overrides

        protected override void DisposeObject()
        {
            if (_rulesEdit != null)
            {
                _rulesEdit = null;
            }

            base.DisposeObject();
        }

        #endregion // BaseObject Overrides

        #region IEditorPanelCleaner Members

        public TRule[] Rules => _rulesEdit;

        FileWranglerule[] IEditorPanelCleanerMulti.Rules => _rulesEdit;

        public Engine.RenameRules.RenamingRules DataCleaner
        {
            get
            {
                if (_documentContainer == null)
                {
                    // Gathers the distinct root rule sets of the edited rules and skips any root
                    // that is not a RenamingRules.
                    var setDataStreamRules = new HashSet<Engine.RenameRules.RenamingRules>(
                        _rulesEdit.Select(rule => rule.GetRootElement() as Engine.RenameRules.RenamingRules).Where(rule => rule != null));
                    // Caches the first container found whose RuleSet is one of those roots. While
                    // none is found, the search repeats on every read and null is returned.
                    _documentContainer = this.FindParent<ICleanerContainer>(cont => setDataStreamRules.Contains(cont.RuleSet));
                }

                return _documentContainer?.RuleSet;
            }
        }

        #endregion // IEditorPanelCleaner Members

        #region Public Properties

        public IEnumerable<ListEntry<FileNamePart?>> FileNameParts { get { return Enum<FileNamePart?>.GetDisplayList(); } }

        public string TypeName => _typeName;

        public string Name
        {
            get { return _name; }
            set
            {
                if (SetAndNotify(ref _name, value, nameof(Name)))
                {
                    UpdateMultiFieldSource(_rulesEdit, nameof(Name), value);
                }
            }
        }

        public FileNamePart? AppliesTo
        {
            get { return _apApplies; }
            set
            {
                if (SetAndNotify(ref _apApplies, value, nameof(AppliesTo)))
                {
                    // A null selection is written to every rule as the default value of
                    // FileNamePart.
                    UpdateMultiFieldSource(_rulesEdit, nameof(AppliesTo), value.GetValueOrDefault());
                }
            }
        }

        public bool? Enabled
        {
            get { return _bEnabled; }
            set
            {
                if (SetAndNotify(ref _bEnabled, value, nameof(Enabled)))
                {
                    // A null from the mixed state is written to every rule as false.
                    UpdateMultiFieldSource(Rules, nameof(Enabled), value.GetValueOrDefault());
                }
            }
        }

        public int TargetCount => _targetCount;

        #endregion // Public Properties

        #region Protected Methods

        /// <summary>
        /// Empty input leaves the field at its default value. Equality uses the HashSet's default
        /// comparer, so a null among other values counts as one more distinct value: the names "a"
        /// and null give two entries, and the field becomes multiValue.
        /// </summary>
        protected void UpdateMultiField<T, TProperty>(T container, string propertyName, IEnumerable<TProperty> values, TProperty multiValue)
        {
            var setValues = new HashSet<TProperty>(values);
            if (setValues.Count == 0)
            {
                return;
            }

            var setter = propertyName.GetFieldSetter<T, TProperty>();
            if (setValues.Count == 1)
            {
                setter(container, setValues.First());
            }
            else if (setValues.Count > 1)
            {
                setter(container, multiValue);
            }
        }

        protected void UpdateMultiFieldSource<T, TProperty>(IEnumerable<T> containers, string propertyName, TProperty value)
        {
            var setter = propertyName.GetPropertySetter<T, TProperty>();
            try
            {
                // One batch around the loop lets a single undo revert the change on every rule.
                // The finally block closes the batch even if a setter throws.
                this.DataCleaner.EnterUndoBatch();
                foreach (var rule in containers)
                {
                    setter(rule, value);
                }
            }
            finally
            {
                this.DataCleaner.ExitUndoBatch();
            }
        }

        #endregion // Protected Methods

        #region Fields

        private ICleanerContainer _documentContainer;
        private TRule[] _rulesEdit;

        private readonly string _typeName;
        private string _name;
        private FileNamePart? _apApplies;
        private bool? _bEnabled;

        private readonly int _targetCount;

        #endregion // Fields
    }
}
