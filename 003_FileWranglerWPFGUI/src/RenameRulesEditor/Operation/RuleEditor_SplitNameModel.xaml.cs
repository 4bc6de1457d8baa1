/*
 * Exposes a split-name rule to the editor view, turning the rule's SplitAction into the words
 * shown beside the two position inputs and deciding whether the second input is visible. When the
 * rule reports an Action change, OnRuleChanged raises notifications for all three derived
 * properties so the bound labels and visibility refresh together.
 */
using System;

using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

using FileWrangler.Engine.RenameRules.Rules.Operation;

using FileWrangler.Engine.RenameRules.Constant;

using WelmeLio.Core.Text.Common;


namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public class RuleEditor_SplitNameModel : RuleEditorModel_Base<Rule_SplitName>
    {
		public			RuleEditor_SplitNameModel(ICleanerContainer documentContainer, Rule_SplitName ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        /// <summary>
        /// Leading word for the first position; Delete gives "At" because it acts on a single
        /// position, while for example Move reads "Move … to …" together with Position2Name.
        /// </summary>
        public String Position1Name
        {
            get
            {
                switch (Rule.Action)
                {
                    case SplitAction.Swap:
                        return "Swap";

                    case SplitAction.Move:
                        return "Move";

                    case SplitAction.Copy:
                        return "Copy";

                    case SplitAction.Delete:
                        return "At";
                }

                // Reached only for an Action value outside the four handled cases, which leaves
                // the label empty.
                return String.Empty;
            }
        }

        /// <summary>
        /// Word joining the two positions; Delete needs no second position, so it gives an empty
        /// string.
        /// </summary>
        public String Position2Name
        {
            get
            {
                switch (Rule.Action)
                {
                    case SplitAction.Swap:
                        return "with";

                    case SplitAction.Move:
                        return "to";

                    case SplitAction.Copy:
                        return "to";

                    case SplitAction.Delete:
                        return String.Empty;
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Only Delete hides the second position, which matches Position2Name being empty for Delete.
        /// </summary>
        public Boolean ShowPosition2 => Rule.Action != SplitAction.Delete;

        protected override void OnRuleChanged(String propertyName)
        {
            // The three derived properties read only Rule.Action, so changes to other rule
            // properties need no extra notifications here.
            if (propertyName == nameof(Rule.Action))
            {
                RaisePropertyChanged(nameof(ShowPosition2));

                RaisePropertyChanged(nameof(Position1Name));

                RaisePropertyChanged(nameof(Position2Name));
            }
        }
    }
}
