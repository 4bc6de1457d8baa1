/*
 * Removes the selected content inside one capture. Row or whole-table selections delete rows,
 * column selections delete columns, and any other range is blanked in place. The captured changes
 * are returned as a grid change, together with the selection as it was before the edit.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Edit;

public class CmdActionDeleteView : CmdActionBase
{
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        if (!CanExecute(context, objParams))
        {
            return null;
        }

        var view = context.Document.DataView;
        var selection = context.Presenter.Selection;
        var cellIterator = new CellIteratorSource(view, selection.Bounds);

        view.Source.BeginCapture();
        // After the rows are deleted, a one-row selection is placed at the old top index. For
        // example, deleting rows 4–6 selects row 4, which now holds the row that followed the
        // deleted block.
        if (selection.IsRows() || selection.IsAll())
        {
            var intRow = selection.Bounds.TopRow;
            view.RowsDelete(cellIterator);
            context.Presenter.SelectRows(intRow, 1);
        }
        else if (selection.IsColumns())
        {
            view.ColumnsDelete(cellIterator);
            context.Presenter.SelectAll(true);
        }
        else
        {
            // A plain cell range keeps its rows and columns and only has the values of its cells
            // cleared.
            view.RangeBlank(cellIterator);
        }

        return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
        if (!context.Presenter.Selection.IsColumns() && !context.Presenter.Selection.IsEmpty())
            return true;

        return false;
    }
}
