/*
 * Editor control and view model for the date-time add rule. The control exposes the rule through
 * IRuleEditor from the model in its DataContext. The model adds two lists for selection controls,
 * built from the DateSource and FormatDateTime enums.
 */
using System.Collections.Generic;
using System.Windows;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using WelmeLio.Core.Text.Common;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public partial class RuleEditor_DateTimeAdd : IRuleEditor
    {
        public RuleEditor_DateTimeAdd()
        {
            InitializeComponent();

            // The handler removes itself on the first unload, and nothing attaches it again if the
            // control is loaded a second time.
            this.Unloaded += this.Control_Unloaded;
        }

        public RuleEditor_DateTimeAddModel ViewModel => (RuleEditor_DateTimeAddModel)this.DataContext;

        FileWranglerule IRuleEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.Control_Unloaded;
        }
    }

    public class RuleEditor_DateTimeAddModel : RuleEditorModel_Base<Rule_DateTimeAdd>
    {
        public RuleEditor_DateTimeAddModel(ICleanerContainer documentContainer, Rule_DateTimeAdd ruleEdit)
        : base(documentContainer, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        /// <summary>
        /// Each read builds a new display list from the enum rather than returning a cached one.
        /// </summary>
        public IEnumerable<ListEntry<DateSource>> DateSources { get { return Enum<DateSource>.GetDisplayList(); } }

        public IEnumerable<ListEntry<FormatDateTime>> Formats { get { return Enum<FormatDateTime>.GetDisplayList(); } }

        /// <summary>
        /// Passes every rule property change to the base unchanged, because no property of this
        /// model is derived from the rule.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            base.OnRuleChanged(propertyName);
        }
    }
}
