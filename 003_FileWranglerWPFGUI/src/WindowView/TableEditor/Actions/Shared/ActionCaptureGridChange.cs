/*
 * Undo record for cell edits held in an IEditCapture. Undo reverses the captured edits and keeps
 * the capture returned by the reversal for Redo, which does the same in the other direction, so
 * after the first Undo only one of the two captures is held at a time. A second Undo without a
 * Redo in between leaves the grid alone and only replays the base property list.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared
{
    public class ActionCaptureGridChange : ActionCapture
    {
        public ActionCaptureGridChange(ICommandAction command, ActionContext context, IEditCapture undoCapture) 
            : base(command, context, null)
        {
            _undoCapture = undoCapture;
        }

        public ActionCaptureGridChange(ICommandAction command, ActionContext context, CellSelection cellSelection, IEditCapture undoCapture)
            : base(command, context, cellSelection)
        {
            _undoCapture = undoCapture;
        }

        public override bool HasChanges()
        {
            return _undoCapture.ChangeCount > 0;
        }

        public override void Undo()
        {
            if(_undoCapture != null)
            {
                // The reversal's result is the record that will redo these edits.
                _redoCapture = _undoCapture.ReverseChanges();
                _undoCapture = null;
            }

            // Runs after the grid edits so property changes are undone on the restored cells.
            base.Undo();
        }

        public override void Redo()
        {
            if(_redoCapture != null)
            {
                _undoCapture = _redoCapture.ReverseChanges();
                _redoCapture = null;
            }

            base.Redo();
        }

        private IEditCapture _undoCapture;
        private IEditCapture _redoCapture;
    }
}
