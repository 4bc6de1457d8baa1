using WelmeLio.Core.Text.Common;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    using System;
    using Interface;
    using Engine.RenameRules.Constant;
    using Engine.RenameRules.Rules.Operation;
    using System.Collections.Generic;

    /// <summary>
    /// the view model that drives the numbers add rule editor
    /// </summary>
    public class RuleEditor_NumbersAddModel : RuleEditorModel_Base<Rule_NumbersAdd>
    {
        #region constructors

        /// <summary>Initializes a new instance of the <see cref="RuleEditor_NumbersAddModel"/> class.</summary>
        /// <param name="documentContainer">the document container managing the document/rules</param>
        /// <param name="ruleEdit">the rule that is to be edited</param>
        public RuleEditor_NumbersAddModel(ICleanerContainer documentContainer, Rule_NumbersAdd ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        #endregion

        #region ViewModel related
       
        /// <summary>Dispose the object.</summary>
        protected override void DisposeObject() { base.DisposeObject(); }

        #endregion

        #region view data binding

        /// <summary>number types available for selection.</summary>
        public IEnumerable<ListEntry<NumberTypes>> NumberTypes
        {
            // Each list is rebuilt from its enum's display list on every read, so the entries
            // always follow the enum definition.
            get { return Enum<NumberTypes>.GetDisplayList(); }
        }

        /// <summary>sort columns available for selection.</summary>
        public IEnumerable<ListEntry<SortColumn>> SortColumns
        {
            // Sort columns come from the enum's display list, rebuilt on each get.
            get { return Enum<SortColumn>.GetDisplayList(); }
        }

        /// <summary>sort directions available for selection.</summary>
        public IEnumerable<ListEntry<SortDirection>> SortDirections
        {
            // Sort directions come from the enum's display list, rebuilt on each get.
            get { return Enum<SortDirection>.GetDisplayList(); }
        }

        #endregion

        #region fields



        #endregion
    }
}
