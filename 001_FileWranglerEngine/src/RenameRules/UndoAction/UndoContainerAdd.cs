/*
 * Undoes the insertion of a rule element. Undo takes the element at the stored index and removes
 * it, keeping it for Redo, which reinserts it at the same index. The field being null marks the
 * element as present, so repeated Undo or Redo calls do nothing.
 */
using FileWrangler.Engine.RenameRules.Rules.Interface;

using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace FileWrangler.Engine.RenameRules.UndoAction
{
    public class UndoContainerAdd : IActionUndo
    {
        private readonly IRenamingRuleContainer _ruleContainer;
        private readonly int _intIndex;
        /// <summary>
        /// Null while the element sits in the container; it holds the element only between Undo and
        /// Redo.
        /// </summary>
        private IRenamingRuleElement _ruleElement;

        public UndoContainerAdd(IRenamingRuleContainer ruleContainer, int intIndex)
        {
            _ruleContainer = ruleContainer;
            _intIndex = intIndex;
            _ruleElement = null;
        }

        public IRenamingRuleContainer Container
        {
            get { return _ruleContainer; }
        }

        public int Index
        {
            get { return _intIndex; }
        }

        public IRenamingRuleElement Element
        {
            get { return _ruleElement; }
        }

        public void Undo()
        {
            if (_ruleElement == null)
            {
                // The element is read before removal, since after RemoveAt that index holds a
                // different element or none.
                _ruleElement = _ruleContainer[_intIndex];
                _ruleContainer.RemoveAt(_intIndex);
            }
        }

        public void Redo()
        {
            if (_ruleElement != null)
            {
                _ruleContainer.Insert(_intIndex, _ruleElement);
                _ruleElement = null;
            }
        }
    }
}
