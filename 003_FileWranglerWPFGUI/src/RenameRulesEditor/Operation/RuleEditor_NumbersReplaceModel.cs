using WelmeLio.Core.Text.Common;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    using System;
    using Interface;
    using Engine.RenameRules.Constant;
    using Engine.RenameRules.Rules.Operation;
    using System.Collections.Generic;

    /// <summary>
    /// the view model that drives the numbers replace rule editor
    /// </summary>
    public class RuleEditor_NumbersReplaceModel : RuleEditorModel_Base<Rule_NumbersReplace>, IEditorPanelReplace
    {
        #region constructors

        /// <summary>Initializes a new instance of the <see cref="RuleEditor_NumbersReplaceModel"/> class.</summary>
        /// <param name="documentContainer">the document container managing the document/rules</param>
        /// <param name="ruleEdit">the rule that is to be edited</param>
        public RuleEditor_NumbersReplaceModel(ICleanerContainer documentContainer, Rule_NumbersReplace ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        #endregion

        #region ViewModel related
       
        /// <summary>Dispose the object.</summary>
        protected override void DisposeObject() { base.DisposeObject(); }

        #endregion

        #region view data binding

        /// <summary>Define if the replace action should be displayed.</summary>
        public bool ShowReplace
        {
            // ShowReplace is view-only state kept in this model; it is not stored on the rule and
            // defaults to true.
            get { return _showReplace; }
            set { SetAndNotify(ref _showReplace, value, nameof(ShowReplace)); }
        }

        /// <summary>check if match number option.</summary>
        public bool EnableMatchNumber
        {
            // Exactly one of the two match options is enabled for the Number and Offset values;
            // any other match value enables neither.
            get { return Rule.Match == ReplaceMatchNumber.Number; }
        }

        /// <summary>check if match offset option.</summary>
        public bool EnableMatchOffset
        {
            get { return Rule.Match == ReplaceMatchNumber.Offset; }
        }

        /// <summary>check if replace option.</summary>
        public bool EnableReplaceNumber
        {
            // Every action except KeepMatch takes a replacement value, so the input is disabled only
            // for KeepMatch.
            get { return Rule.Action != ReplaceOperationNumber.KeepMatch; }
        }

        /// <summary>get label for replace action.</summary>
        public string ReplaceNumberLabel
        {
            get
            {
                // KeepMatch and any unlisted action give a null label, which matches the input being
                // disabled or unknown.
                switch (Rule.Action)
                {
                    case ReplaceOperationNumber.KeepMatch: return null;
                    case ReplaceOperationNumber.Subtract: return "value:";
                    case ReplaceOperationNumber.Add: return "value:";
                    case ReplaceOperationNumber.Multiply: return "by:";
                    case ReplaceOperationNumber.Divide: return "by:";
                    case ReplaceOperationNumber.Replace: return "with:";
                    default: return null;
                }
            }
        }

        /// <summary>number formats available for selection.</summary>
        public IEnumerable<ListEntry<NumberFormat>> NumberFormats
        {
            get { return Enum<NumberFormat>.GetDisplayList(); }
        }

        /// <summary>get match options.</summary>
        public IEnumerable<ListEntry<ReplaceMatchNumber>> ReplaceMatches
        {
            get { return Enum<ReplaceMatchNumber>.GetDisplayList(); }
        }

        /// <summary>get number operations.</summary>
        public IEnumerable<ListEntry<ReplaceOperationNumber>> ReplaceOperations
        {
            get { return Enum<ReplaceOperationNumber>.GetDisplayList(); }
        }

        /// <summary>called when rule is changing.</summary>
        /// <param name="propertyName">the name of the changing property.</param>
        protected override void OnRuleChanged(string propertyName)
        {
            // These properties are computed from the rule, so each rule property they read must
            // re-notify them here or the view goes stale.
            switch (propertyName)
            {
                case nameof(Rule_NumbersReplace.Match):
                  RaisePropertyChanged(nameof(EnableMatchNumber));
                  RaisePropertyChanged(nameof(EnableMatchOffset));
                  break;
                case nameof(Rule_NumbersReplace.Action):
                  RaisePropertyChanged(nameof(EnableReplaceNumber));
                  RaisePropertyChanged(nameof(ReplaceNumberLabel));
                  break;
            }

            // Base handling still runs after the derived notifications for every property.
            base.OnRuleChanged(propertyName);
        }

        #endregion

        #region fields

        private bool _showReplace = true;

        #endregion
    }
}
