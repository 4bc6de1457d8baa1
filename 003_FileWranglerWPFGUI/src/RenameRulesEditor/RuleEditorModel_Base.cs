/*
 * Base view model for an editor panel bound to one rename rule of type TRule. The constructor
 * subscribes to the rule's PropertyChanged event and passes each change to the overridable
 * OnRuleChanged hook. DisposeObject removes that subscription and drops the rule. At construction
 * the rule's root element is looked up once and kept as DataCleaner when it is a RenamingRules
 * instance. Lookup lists for culture and file-name-part pickers are exposed alongside.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using FileWrangler.Engine.RenameRules;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using WelmeLio.Core.Text.Common;

namespace FileWrangler.WPFGUI.RenameRulesEditor
{
    public class RuleEditorModel_Base<TRule>
        : BaseComponentViewModel, IEditorPanelCleaner
        where TRule : FileWranglerule
    {
        private List<CultureInfo>? _listCultures;

        public RuleEditorModel_Base(ICleanerContainer documentContainer, TRule ruleEdit)
        {
            this._documentContainer = documentContainer;
            this._ruleEdit = ruleEdit;
            this._ruleEdit.PropertyChanged += ruleEdit_PropertyChanged;
            // This must follow the assignment of _ruleEdit, since ResolveCleaner reads it. The
            // root is resolved only here, so DataCleaner is not re-read after construction.
            this.ResolveCleaner();
        }

        protected override void DisposeObject()
        {
            if (_ruleEdit != null)
            {
                _ruleEdit.PropertyChanged -= ruleEdit_PropertyChanged;
                // After disposal Rule returns null, so a panel must not read it once disposed.
                _ruleEdit = null!;
            }
            base.DisposeObject();
        }


        private ICleanerContainer _documentContainer;
        private RenamingRules _dataCleaner = null!;
        private TRule? _ruleEdit;

        public TRule Rule { get => _ruleEdit!; }

        FileWranglerule IEditorPanelCleaner.Rule { get => _ruleEdit!; }

        public RenamingRules DataCleaner
        {
            get => _dataCleaner;
        }


        /// <summary>
        /// False when the rule's root element is not a RenamingRules, because the as cast in
        /// ResolveCleaner then yields null.
        /// </summary>
        public bool HaveCleaner { get => _dataCleaner != null; }

        public List<CultureInfo> Cultures
        {
            get
            {
                // The list is built on first read and reused afterwards: all specific cultures,
                // sorted by display name.
                if (_listCultures == null)
                {
                    _listCultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
                    _listCultures.Sort(CompareCultureByName);
                }
                return _listCultures;
            }
        }

        public IEnumerable<ListEntry<FileNamePart?>> FileNameParts
        {
            get => Enum<FileNamePart?>.GetDisplayList();
        }

        #region Events handlers

        /// <summary>
        /// Empty by default. Derived editors override it to react to edits made to the rule, and
        /// they receive the name of the changed property.
        /// </summary>
        protected virtual void OnRuleChanged(string propertyName)
        {
        }

        private void ruleEdit_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnRuleChanged(e.PropertyName!);
        }

        #endregion //Events handlers


        private int CompareCultureByName(CultureInfo x, CultureInfo y)
        {
            // Ordinal comparison sorts by character code, so the order does not depend on the
            // current culture and uppercase letters come before lowercase ones.
            return string.CompareOrdinal(x.DisplayName, y.DisplayName);
        }

        private void ResolveCleaner()
        {
            _dataCleaner = _ruleEdit!.GetRootElement() as RenamingRules;
        }
    }
}
