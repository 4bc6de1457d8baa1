using WelmeLio.Core.ActionUndoStructure.Interfaces;

using FileWrangler.Engine.RenameRules.Rules.Interface;

namespace FileWrangler.Engine.RenameRules.UndoAction
{
    /// <summary>
    /// Stores a start index and an offset that point back over the last move; after each move they
    /// are turned round, so Undo and Redo share the same logic.
    /// </summary>
    public class UndoContainerMove : IActionUndo
    {
        private readonly IRenamingRuleContainer _ruleContainer;
        private int _intIndexFrom;
        private int _intOffset;

        public UndoContainerMove(IRenamingRuleContainer vwTarget, int intIndexFrom, int intIndexTo)
        {
            _ruleContainer = vwTarget;
            // The move has already run: a move from 2 to 5 stores start 5 and offset -3; after the
            // undo, the start becomes 2 and the offset 3.
            _intIndexFrom = intIndexTo;
            _intOffset = intIndexFrom - intIndexTo;
        }

        public void Undo()
        {
            int intRedoIndex = _intIndexFrom + _intOffset;
            _ruleContainer.MoveItem(_intIndexFrom, _intOffset);
            _intOffset = _intIndexFrom - intRedoIndex;
            _intIndexFrom = intRedoIndex;
        }

        public void Redo()
        {
            int intRedoIndex = _intIndexFrom + _intOffset;
            _ruleContainer.MoveItem(_intIndexFrom, _intOffset);
            _intOffset = _intIndexFrom - intRedoIndex;
            _intIndexFrom = intRedoIndex;
        }
    }
}
