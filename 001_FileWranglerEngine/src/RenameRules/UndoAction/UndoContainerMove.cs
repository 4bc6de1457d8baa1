using WelmeLio.Core.ActionUndoStructure.Interfaces;

using FileWrangler.Engine.RenameRules.Rules.Interface;

namespace FileWrangler.Engine.RenameRules.UndoAction
{
    /// <summary>
    /// Stores a start index and an offset; after each move they are swapped to point back, so Undo
    /// and Redo share the same logic.
    /// </summary>
    public class UndoContainerMove : IActionUndo
    {
        private readonly IRenamingRuleContainer _ruleContainer;
        private int _intIndexFrom;
        private int _intOffset;

        public UndoContainerMove(IRenamingRuleContainer vwTarget, int intIndexFrom, int intIndexTo)
        {
            _ruleContainer = vwTarget;
            _intIndexFrom = intIndexFrom;
            // Example: a move from 2 to 5 stores offset 3; after running, the start becomes 5 and
            // the offset -3.
            _intOffset = intIndexTo - intIndexFrom;
        }

        public void Undo()
        {
            int intRedoIndex = _intIndexFrom;
            _ruleContainer.MoveItem(_intIndexFrom, _intOffset);
            _intOffset = _intIndexFrom - intRedoIndex;
            _intIndexFrom = intRedoIndex;
        }

        public void Redo()
        {
            int intRedoIndex = _intIndexFrom;
            _ruleContainer.MoveItem(_intIndexFrom, _intOffset);
            _intOffset = _intIndexFrom - intRedoIndex;
            _intIndexFrom = intRedoIndex;
        }
    }
}
