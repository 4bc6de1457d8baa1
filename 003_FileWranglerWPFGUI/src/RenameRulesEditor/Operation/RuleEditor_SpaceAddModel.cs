namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    using System;
    using Interface;
    using Engine.RenameRules.Constant;
    using Engine.RenameRules.Rules.Operation;
    using System.Collections.Generic;

    /// <summary>
    /// the view model that drives the space add rule editor
    /// </summary>
    public class RuleEditor_SpaceAddModel : RuleEditorModel_Base<Rule_SpaceAdd>
    {
        #region constructors

        /// <summary>Initializes a new instance of the <see cref="RuleEditor_SpaceAddModel"/> class.</summary>
        /// <param name="documentContainer">the document container managing the document/rules</param>
        /// <param name="ruleEdit">the rule that is to be edited</param>
        public RuleEditor_SpaceAddModel(ICleanerContainer documentContainer, Rule_SpaceAdd ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        #endregion

        #region ViewModel related
       
        /// <summary>Dispose the object.</summary>
        protected override void DisposeObject() { base.DisposeObject(); }

        #endregion

        #region view data binding

        /// <summary>character classes available for selection.</summary>
        public IEnumerable<WelmeLio.Core.Text.Common.ListEntry<CharacterClass>> CharacterClasses
        {
            // Classes come from the enum's display list, rebuilt on every get.
            get { return WelmeLio.Core.Text.Common.Enum<CharacterClass>.GetDisplayList(); }
        }

        #endregion

        #region fields



        #endregion

    }
}
