/*
 * Maps each rename rule type to the view model that edits it, so callers can build an editor from
 * a rule without choosing the class themselves. The static constructor fills two mapper tables
 * before either method runs: one for single rules and one for rule arrays. Each
 * CreateEditorViewModel overload sends the rule, or array, to the matching table, together with
 * the document container and the rule again.
 */
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using FileWrangler.WPFGUI.RenameRulesEditor.Operation;
using FileWrangler.WPFGUI.RenameRulesEditor.Operation.AddPathName;
using FileWrangler.WPFGUI.RenameRulesEditor.Operation.ChangeExtension;
using WelmeLio.Core.MVVM.Mapper;

namespace FileWrangler.WPFGUI.WindowView.Main.Mapper
{
    public static class CleanerViewMapper
    {
        /// <summary>
        /// Table for single rules: each registration pairs one rule type with its editor view model
        /// type.
        /// </summary>
        private static readonly TypeToConstructorMapper s_objectMapEditor;
        /// <summary>
        /// Separate table for arrays, so a multi-selection is looked up by array type rather than
        /// element type.
        /// </summary>
        private static readonly TypeToConstructorMapper s_objectMapEditorMulti;

        /// <summary>
        /// Runs once before the first use of the class, so every registration is in place before
        /// any Create call.
        /// </summary>
        static CleanerViewMapper()
        {
            //map editor models
            s_objectMapEditor = new TypeToConstructorMapper();
            s_objectMapEditor.Register<Rule_ChangeExtension, RuleEditor_ChangeExtensionModel>();
            s_objectMapEditor.Register<Rule_PathNameAdd, RuleEditor_PathNameAddModel>();
            s_objectMapEditor.Register<Rule_TextAdd, RuleEditor_TextAddModel>();
            s_objectMapEditor.Register<Rule_TextAddRandom, RuleEditor_TextAddRandomModel>();
            s_objectMapEditor.Register<Rule_TextPad, RuleEditor_TextPadModel>();
            s_objectMapEditor.Register<Rule_TextRemove, RuleEditor_TextRemoveModel>();
            s_objectMapEditor.Register<Rule_TextReplace, RuleEditor_TextReplaceModel>();
            s_objectMapEditor.Register<Rule_TextReverse, RuleEditor_TextReverseModel>();
            s_objectMapEditor.Register<Rule_SpaceAdd, RuleEditor_SpaceAddModel>();
            s_objectMapEditor.Register<Rule_SpaceRemove, RuleEditor_SpaceRemoveModel>();
            s_objectMapEditor.Register<Rule_NumbersAdd, RuleEditor_NumbersAddModel>();
            s_objectMapEditor.Register<Rule_NumbersRemove, RuleEditor_NumbersRemoveModel>();
            s_objectMapEditor.Register<Rule_NumbersReplace, RuleEditor_NumbersReplaceModel>();
            s_objectMapEditor.Register<Rule_DateTimeAdd, RuleEditor_DateTimeAddModel>();
            s_objectMapEditor.Register<Rule_DateTimeReplace, RuleEditor_DateTimeReplaceModel>();
            s_objectMapEditor.Register<Rule_ChangeCase, RuleEditor_ChangeCaseModel>();
            s_objectMapEditor.Register<Rule_SplitName, RuleEditor_SplitNameModel>();
            s_objectMapEditor.Register<Rule_HTMLEncode, RuleEditor_HTMLEncodeModel>();
            // The only pair whose names differ: the bulk replace rule is edited by the
            // lookup-replace view model.
            s_objectMapEditor.Register<Rule_TextReplaceBulk, RuleEditor_LookupReplaceModel>();

            s_objectMapEditorMulti = new TypeToConstructorMapper();
            // Only FileWranglerule[] is registered, so every multi-selection maps to
            // RuleEditor_MultiModel.
            s_objectMapEditorMulti.Register<FileWranglerule[], RuleEditor_MultiModel>();

        }
        public static TViewModel CreateEditorViewModel<TRule, TViewModel>(ICleanerContainer documentContainer, TRule tRule)
        {
            // The rule is passed first to the mapper, then again after the container among the
            // remaining arguments.
            return s_objectMapEditor.Create<TRule, TViewModel>(tRule, documentContainer, tRule);
        }

        public static TViewModel CreateEditorViewModel<TRule, TViewModel>(ICleanerContainer documentContainer, TRule[] tRules)
        {
            // Same pattern as the single overload, but the whole array goes to the multi table.
            return s_objectMapEditorMulti.Create<TRule[], TViewModel>(tRules, documentContainer, tRules);
        }
    }
}
