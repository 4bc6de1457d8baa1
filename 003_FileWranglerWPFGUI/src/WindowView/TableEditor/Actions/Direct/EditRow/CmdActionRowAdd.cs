/*
 * Inserts rows before the selection, after it, or at the end of the table. When Copy is set, the
 * rows are copies sourced from the selection's top-row position; otherwise they are blank. The
 * number of rows follows the selection height, the insertion runs inside one capture, and the new
 * rows are then selected across the selection's column span.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Constant;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Linq;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.EditRow;

public class CmdActionRowAdd : CmdActionBase
{
    public CmdActionRowAdd()
    {
        StructureChange = true;
    }

    public bool Copy
    {
        get; set;
    }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        if (!CanExecute(context, objParams)) return null;

        var view = context.Document.DataView as ViewTable;
        var selection = context.Presenter.Selection;
        var addPos = objParams.GetParameter(CellPlacement.BeforePosition);

        int intTargetPos = -1;
        int intNewRow;
        // For example, a selection over rows 3–5 inserts 3 rows, and a selection with no height
        // still inserts one.
        int intQty = Math.Max(1, selection.Bounds.Height);

        if (selection.IsColumns() && !(selection.IsRows()))
        {
            if (Copy)
            {
                return null;
            }
            else
            {
                addPos = CellPlacement.Append;
            }
        }

        // With rows 3–5 selected, BeforePosition (the default) targets row 3 and AfterPosition
        // targets row 6. Append targets the row count and always inserts exactly one row.
        switch (addPos)
        {
            case CellPlacement.BeforePosition:
                intTargetPos = selection.Bounds.TopRow;
                break;
            case CellPlacement.AfterPosition:
                intTargetPos = selection.Bounds.BottomRow + 1;
                break;
            case CellPlacement.Append:
                intTargetPos = view.Rows.Count;
                intQty = 1;
                break;
        }

        // A target outside the existing rows, such as one past the last row, is set to the row
        // count, so the rows are appended at the end.
        if (!view.Rows.IsIndexInRange(intTargetPos))
        {
            intTargetPos = view.Rows.Count;
        }


        view.Source.BeginCapture();

        if (Copy)
        {
            intNewRow = view.Rows.InsertCopy(selection.Bounds.TopRow, intTargetPos, intQty);
        }
        else
        {
            intNewRow = view.Rows.InsertNew(intTargetPos, intQty);
        }

        // A result of -1 from the insert leaves the selection untouched. Otherwise the inserted
        // rows are selected and the view moves to the returned row.
        if (intNewRow != -1)
        {
            var rectList = new CellRect(intTargetPos, intTargetPos + intQty - 1, selection.Bounds.LeftColumn, selection.Bounds.RightColumn);
            context.Presenter.SelectCells(rectList);
            context.Presenter.GotoRow(intNewRow);
        }

        return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
        if (context.Presenter.Selection.IsColumns()) return false;

        return true;
    }

}
