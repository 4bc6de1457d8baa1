/*
 * View model for the search-and-replace rule editor. Besides the base rule handling, it keeps a
 * ShowReplace flag that switches the ActionName caption between "Replace" and "Search", and it
 * supplies the SearchOptions enum values as a display list for a selector.
 */
using System;

using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using FileWrangler.Engine.RenameRules.Rules.Operation;

using System.Collections.Generic;

using FileWrangler.Engine.RenameRules.Constant;
using WelmeLio.Core.Text.Common;


namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public class RuleEditor_TextReplaceModel : RuleEditorModel_Base<Rule_TextReplace> , IEditorPanelReplace
    {
        /// <summary>
        /// Starts true, so the editor opens in replace mode with the "Replace" caption.
        /// </summary>
        private          Boolean      _showReplace = true;

		public			RuleEditor_TextReplaceModel(ICleanerContainer documentContainer, Rule_TextReplace ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public String ActionName => _showReplace ? "Replace" : "Search";

        public Boolean ShowReplace
        {
            get => _showReplace;

            set
            {
                // ActionName is derived from _showReplace, so it is re-announced whenever
                // SetAndNotify returns true.
                if (SetAndNotify(ref _showReplace, value))
                {
                    RaisePropertyChanged(nameof(ActionName));
                }
            }
        }

        /// <summary>
        /// Evaluated on every read, so each binding access calls GetDisplayList again.
        /// </summary>
        public IEnumerable<ListEntry<SearchOptions>> SearchOptions => Enum<SearchOptions>.GetDisplayList();

        protected override void OnRuleChanged(String propertyName)
        {
            base.OnRuleChanged(propertyName);
        }

    }
}
