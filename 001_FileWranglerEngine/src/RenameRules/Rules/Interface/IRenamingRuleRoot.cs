/*
 * Defines the top of the rule tree, which elements notify before and after a property value
 * changes, and when a container's children change at a position; the full variant adds a Loading
 * flag and methods to enter and exit an undo batch.
 */
using WelmeLio.Core.Collections.Constant;

namespace FileWrangler.Engine.RenameRules.Rules.Interface
{
        public interface IRenamingRuleRoot : IRenamingRuleElement
        {
            void OnValueChanging(IRenamingRuleElement sender, string propertyName, object value);
            void OnValueChanged(IRenamingRuleElement sender, string propertyName);
            void OnContainerChange(IRenamingRuleContainer sender, CollectionChangeAction changeAction, int intPosition);
            /// <summary>
            /// Overload with a second index, for changes that involve two positions.
            /// </summary>
            void OnContainerChange(IRenamingRuleContainer sender, CollectionChangeAction changeAction, int intPosition, int intOtherIndex);
        }

        public interface IRenamingRuleRootFull : IRenamingRuleRoot, IRenamingRuleElement
        {
            #region Properties...
            bool Loading { get; }
            #endregion

            #region Methods...
            bool EnterUndoBatch();
            bool ExitUndoBatch();
            #endregion
        }
}
