namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    using Interface;
    using Engine.RenameRules.Rules;

    /// <summary>
    /// the view model that drives the multi rule editor.
    /// </summary>
    public class RuleEditor_MultiModel : RuleEditorModel_BaseMulti<FileWranglerule>
    {
        #region constructors

        /// <summary>Initializes a new instance of the <see cref="RuleEditor_MultiModel"/> class.</summary>
        /// <param name="documentContainer">the document container managing the document/rules</param>
        /// <param name="rulesEdit">the rules that are to be edited</param>
        public RuleEditor_MultiModel(ICleanerContainer documentContainer, FileWranglerule[] rulesEdit) : base(documentContainer, rulesEdit)
        {
        }

        #endregion

        #region ViewModel related
       
        /// <summary>Dispose the object.</summary>
        protected override void DisposeObject() { base.DisposeObject(); }

        #endregion

    }
}
