/*
 * Deletes every row of the data view in one capture. The iterator is built from the view alone,
 * without selection bounds. The selection from before the delete is still stored in the returned
 * capture, and the action is enabled only while the view has rows.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.EditRow;

public class CmdActionRowsDeleteAll : CmdActionBase
{
    public CmdActionRowsDeleteAll()
    {
        StructureChange = true;
    }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        if (!CanExecute(context, objParams)) return null;

        var view = context.Document.DataView;
        var selection = context.Presenter.Selection;
        var cellIterator = new CellIteratorSource(view);

        view.Source.BeginCapture();
        view.RowsDelete(cellIterator);

        return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
        return context.Document.DataView.Rows.Count > 0;
    }
}
