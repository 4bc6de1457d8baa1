/*
 * Undoes the removal of a rule element, mirroring the add case. Undo reinserts the captured
 * element at its old index, and Redo removes it again. A non-null field means the element is
 * currently outside the container.
 */
using FileWrangler.Engine.RenameRules.Rules.Interface;

using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace FileWrangler.Engine.RenameRules.UndoAction
{
    public class UndoContainerRemove : IActionUndo
    {
        private readonly IRenamingRuleContainer _ruleContainer;
        private readonly int _intIndex;
        private IRenamingRuleElement _ruleElement;

        public UndoContainerRemove(IRenamingRuleContainer ruleContainer, int intIndex)
        {
            _ruleContainer = ruleContainer;
            _intIndex = intIndex;
            // Must run before the removal happens, or the wrong element is captured.
            _ruleElement = _ruleContainer[_intIndex];
        }

        public void Undo()
        {
            if (_ruleElement != null)
            {
                _ruleContainer.Insert(_intIndex, _ruleElement);
                _ruleElement = null;
            }
        }

        public void Redo()
        {
            if (_ruleElement == null)
            {
                _ruleElement = _ruleContainer[_intIndex];
                _ruleContainer.RemoveAt(_intIndex);
            }
        }
    }
}
