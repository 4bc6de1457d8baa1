// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.ActionUndoStructure.UndoAction
{
    using System.Collections.Generic;
    using WelmeLio.Core.ActionUndoStructure.Interfaces;

    /// <summary>
    /// Several actions undone and redone as one.
    /// </summary>
    public class UndoBatch : IActionContainer, IActionUndo
    {
        private readonly List<IActionUndo> _lstActions = new List<IActionUndo>();

        public int Count => _lstActions.Count;

        public void Push(IActionUndo action)
        {
            _lstActions.Add(action);
        }

        public bool IsSingleAction()
        {
            return _lstActions.Count == 1;
        }

        public IActionUndo SingleAction()
        {
            return _lstActions[0];
        }

        public void Undo()
        {
            for (int intIndex = _lstActions.Count - 1; intIndex >= 0; intIndex--)
            {
                _lstActions[intIndex].Undo();
            }
        }

        public void Redo()
        {
            foreach (IActionUndo action in _lstActions)
            {
                action.Redo();
            }
        }
    }
}
