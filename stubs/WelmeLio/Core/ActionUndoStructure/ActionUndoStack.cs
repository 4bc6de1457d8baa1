// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.ActionUndoStructure
{
    using System.Collections.Generic;
    using WelmeLio.Core.ActionUndoStructure.Interfaces;

    /// <summary>
    /// Recorded actions in order, with the position that undo and redo have reached and a storage
    /// marker for the position last saved.
    /// </summary>
    public class ActionUndoStack : IActionContainer
    {
        private readonly ActionUndoBroker _broker;
        private readonly List<IActionUndo> _lstActions = new List<IActionUndo>();
        private int _intPosition;
        private int _intMarker;

        internal ActionUndoStack(ActionUndoBroker broker)
        {
            _broker = broker;
        }

        /// <summary>
        /// Records an action; the actions that were undone can no longer be redone.
        /// </summary>
        public void Push(IActionUndo action)
        {
            _lstActions.RemoveRange(_intPosition, _lstActions.Count - _intPosition);

            if (_intMarker > _intPosition)
            {
                _intMarker = -1;
            }

            _lstActions.Add(action);
            _intPosition++;
        }

        public void Undo()
        {
            if (_intPosition > 0)
            {
                Run(_lstActions[--_intPosition], true);
            }
        }

        public void Redo()
        {
            if (_intPosition < _lstActions.Count)
            {
                Run(_lstActions[_intPosition++], false);
            }
        }

        public bool AtStorageMarker()
        {
            return _intMarker == _intPosition;
        }

        public void SetStorageMarker()
        {
            _intMarker = _intPosition;
        }

        private void Run(IActionUndo action, bool bUndo)
        {
            _broker.UndoRedo = true;
            try
            {
                if (bUndo)
                {
                    action.Undo();
                }
                else
                {
                    action.Redo();
                }
            }
            finally
            {
                _broker.UndoRedo = false;
            }
        }
    }
}
