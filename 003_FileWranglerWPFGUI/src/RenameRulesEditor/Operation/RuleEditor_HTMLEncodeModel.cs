using WelmeLio.Core.Text.Common;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    using System;
    using Interface;
    using Engine.RenameRules.Constant;
    using Engine.RenameRules.Rules.Operation;
    using System.Collections.Generic;

    /// <summary>
    /// the view model that drives the html encode rule editor.
    /// </summary>
    public class RuleEditor_HTMLEncodeModel : RuleEditorModel_Base<Rule_HTMLEncode>
    {
        #region constructors

        /// <summary>Initializes a new instance of the <see cref="RuleEditor_HTMLEncodeModel"/> class.</summary>
        /// <param name="documentContainer">the document container managing the document/rules</param>
        /// <param name="ruleEdit">the rule that is to be edited</param>
        public RuleEditor_HTMLEncodeModel(ICleanerContainer documentContainer, Rule_HTMLEncode ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        #endregion

        #region ViewModel related
       
        /// <summary>Dispose the object.</summary>
        protected override void DisposeObject() { base.DisposeObject(); }

        #endregion

        #region view data binding

        /// <summary>
        /// get / set if the text should be decoded rather than encoded.
        /// </summary>
        public bool Decode
        {
            // Decode is the inverse of the rule's Encode flag, so the rule is the only store and
            // there is no separate field to drift out of sync.
            get { return !Rule.Encode; }
            // Writing Decode flips Encode on the rule, which raises the rule change that
            // re-notifies Decode through OnRuleChanged.
            set { Rule.Encode = !value; }

        }

        /// <summary>the encoding types available.</summary>
        public IEnumerable<ListEntry<EncodingType>> EncodingTypes
        {
            // The list is rebuilt on every get, so the binding receives a fresh enumeration each
            // time it reads.
            get { return Enum<EncodingType>.GetDisplayList(); }
        }

        /// <summary>called when rule is changing.</summary>
        /// <param name="propertyName">the name of the changing property.</param>
        protected override void OnRuleChanged(string propertyName)
        {
            // Decode has no backing field, so a change to Encode on the rule must be forwarded
            // here or the bound checkbox keeps showing the old state.
            if(propertyName == nameof(Rule_HTMLEncode.Encode))
                RaisePropertyChanged(nameof(Decode));
        }

        #endregion

        #region fields



        #endregion
    }
}
