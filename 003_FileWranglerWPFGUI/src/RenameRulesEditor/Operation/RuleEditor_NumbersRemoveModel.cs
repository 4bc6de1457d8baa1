using WelmeLio.Core.Text.Common;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    using System;
    using Interface;
    using Engine.RenameRules.Constant;
    using Engine.RenameRules.Rules.Operation;
    using System.Collections.Generic;

    /// <summary>
    /// the view model that drives the numbers remove rule editor
    /// </summary>
    public class RuleEditor_NumbersRemoveModel : RuleEditorModel_Base<Rule_NumbersRemove>
    {
        #region constructors

        /// <summary>Initializes a new instance of the <see cref="RuleEditor_NumbersRemoveModel"/> class.</summary>
        /// <param name="documentContainer">the document container managing the document/rules</param>
        /// <param name="ruleEdit">the rule that is to be edited</param>
        public RuleEditor_NumbersRemoveModel(ICleanerContainer documentContainer, Rule_NumbersRemove ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        #endregion

        #region ViewModel related
       
        /// <summary>Dispose the object.</summary>
        protected override void DisposeObject() { base.DisposeObject(); }

        #endregion

        #region view data binding

        /// <summary>number formats available for selection.</summary>
        public IEnumerable<ListEntry<NumberFormat>> NumberFormats
        {
            // Formats come from the enum's display list, rebuilt on each get; the editor has no
            // other state of its own.
            get { return Enum<NumberFormat>.GetDisplayList(); }
        }

        #endregion

        #region fields



        #endregion
    }
}
