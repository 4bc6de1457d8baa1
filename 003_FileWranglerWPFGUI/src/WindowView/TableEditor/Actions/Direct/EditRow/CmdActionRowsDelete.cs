/*
 * Deletes every row the selection touches, whether the selection is whole rows or a cell range,
 * inside one capture. Afterwards a one-row selection is left at the old top index.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.EditRow;

public class CmdActionRowsDelete : CmdActionBase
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
        var intRow = selection.Bounds.TopRow;
        view.RowsDelete(cellIterator);
        // For example, deleting rows 4–6 selects row 4, which now holds the row that followed the
        // deleted ones.
        context.Presenter.SelectRows(intRow, 1);

        return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
    }

    /// <summary>
    /// Whole-row selections are accepted first. After that, empty and column selections are
    /// refused, and any other range is accepted, which deletes the rows it spans.
    /// </summary>
    public static bool CanExecute(ActionContext context, object objParams)
    {
        if (context.Presenter.Selection.IsRows())
            return true;

        if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsColumns())
            return false;

        return true;
    }
}
