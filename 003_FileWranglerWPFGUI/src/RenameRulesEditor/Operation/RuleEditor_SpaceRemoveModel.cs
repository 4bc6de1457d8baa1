namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    using Interface;
    using Engine.RenameRules.Constant;
    using Engine.RenameRules.Rules.Operation;

    /// <summary>
    /// the view model that drives the space remove rule editor
    /// </summary>
    public class RuleEditor_SpaceRemoveModel : RuleEditorModel_Base<Rule_SpaceRemove>
    {
        #region constructors

        /// <summary>Initializes a new instance of the <see cref="RuleEditor_SpaceRemoveModel"/> class.</summary>
        /// <param name="documentContainer">the document container managing the document/rules</param>
        /// <param name="ruleEdit">the rule that is to be edited</param>
        public RuleEditor_SpaceRemoveModel(ICleanerContainer documentContainer, Rule_SpaceRemove ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        #endregion

        #region ViewModel related
       
        /// <summary>Dispose the object.</summary>
        protected override void DisposeObject() { base.DisposeObject(); }

        #endregion
    }
}
