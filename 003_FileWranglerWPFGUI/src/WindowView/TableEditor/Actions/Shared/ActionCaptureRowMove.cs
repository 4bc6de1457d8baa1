/*
 * Undo record for moving a block of rows by an offset. Undo moves the block back by the negated
 * offset and keeps the block reference MoveBlock returns for Redo, which moves it forward again;
 * for example, rows moved down by 3 are moved up by 3 on Undo. If the view cannot be resolved the
 * reference is kept, so a later call can still act on it.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared
{
    public class ActionCaptureRowMove : ActionCapture
    {
        public ActionCaptureRowMove(ICommandAction command, ActionContext context, int intOffset, BlockRef blockRefUndo) 
            : base(command, context, null)
        {
            _intOffset = intOffset;
            _blockRefUndo = blockRefUndo;
        }

        public override bool HasChanges()
        {
            // A zero offset or an empty block means the move changed nothing.
            return _intOffset != 0 && _blockRefUndo.Count > 0;
        }

        public override void Undo()
        {
            if (_blockRefUndo != null)
            {
                View view = ResolveView();

                if(view != null)
                {
                    _blockRefRedo = view.Rows.MoveBlock(_blockRefUndo, _intOffset * -1);

                    _blockRefUndo = null;
                }
            }

            base.Undo();
        }

        public override void Redo()
        {
            if(_blockRefRedo != null)
            {
                View view = ResolveView();

                if (view != null)
                {
                    _blockRefUndo = view.Rows.MoveBlock(_blockRefRedo, _intOffset);

                    _blockRefRedo = null;
                }
            }

            base.Redo();
        }

        private readonly int _intOffset;
        private BlockRef _blockRefUndo;
        private BlockRef _blockRefRedo;
    }
}
