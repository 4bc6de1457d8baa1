/*
 * Undo record for a re-sort of the rows, holding the row order and sort settings from before the
 * sort. Undo first captures the current sort and row order as the redo state, then applies the
 * saved ones; Redo mirrors this. Capturing before applying is what lets each step be reversed
 * again.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using WelmeLio.Core.Collections.IDCollection;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared
{
    public class ActionCaptureSortChange : ActionCapture
    {
        public ActionCaptureSortChange(ICommandAction command, ActionContext context, IDIndexStatic64<Row> indexUndo, RowSort rsUndo)
            : base(command, context, null)
        {
            _indexUndo = indexUndo;
            _rsUndo = rsUndo;
        }

        public override bool HasChanges()
        {
            // True when the saved row order has any entries.
            return _indexUndo.Count > 0;
        }

        public override void Undo()
        {
            if (_indexUndo != null)
            {
                View view = ResolveView();

                if (view != null)
                {
                    // Captured before ApplyRowOrder so the order and sort being replaced are not
                    // lost.
                    _rsRedo = view.Rows.Sort.Clone();
                    _indexRedo = view.Rows.GetRowOrder();

                    view.Rows.ApplyRowOrder(_indexUndo, _rsUndo);

                    _indexUndo = null;
                }
            }

            base.Undo();
        }

        public override void Redo()
        {
            if (_indexRedo != null)
            {
                View view = ResolveView();

                if (view != null)
                {
                    _rsUndo = view.Rows.Sort.Clone();
                    _indexUndo = view.Rows.GetRowOrder();


                    view.Rows.ApplyRowOrder(_indexRedo, _rsRedo);

                    _indexRedo = null;
                }
            }

            base.Redo();
        }

        private IDIndexStatic64<Row> _indexUndo;
        private RowSort _rsUndo;
        private IDIndexStatic64<Row> _indexRedo;
        private RowSort _rsRedo;
    }
}
