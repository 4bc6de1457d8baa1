/*
 * Removes the rows that the RowAccessor reports as empty across all view columns, as one block
 * inside a capture, and reports the count in ResultMessage. MatchCase and IgnoreSymbols are passed
 * to the accessor, but this action only asks it about emptiness.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.EditRow;

public class CmdActionRowsDeleteEmpty : CmdActionBase
{
    public CmdActionRowsDeleteEmpty()
    {
        MatchCase = false;
        IgnoreSymbols = false;
    }

    public bool MatchCase { get; set; }
    public bool IgnoreSymbols { get; set; }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        var view = context.Document.DataView;
        var selection = context.Presenter.Selection;
        Row row;
        var list = new List<Row>();
        CultureInfo culture = CultureInfo.CurrentCulture;

        var rowCompRow = new RowAccessor(view.Columns.ToArray(), MatchCase, IgnoreSymbols, culture);

        // Empty rows are collected first and removed together afterwards, so row indices do not
        // shift during the scan. For example, empty rows at indices 1 and 4 in a six-row table
        // leave four rows and the message "2 rows removed".
        for (int numRow = 0, numMax = view.Rows.Count - 1; numRow <= numMax; numRow++)
        {
            row = view.Rows[numRow];

            if (rowCompRow.IsRowEmpty(row))
            {
                list.Add(row);
            }
        }

        view.Source.BeginCapture(); 
        view.Rows.RemoveBlock(list);
        this.ResultMessage = string.Format("{0} rows removed", list.Count);

        return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
        return context.Document.DataView.Rows.Count > 0;
    }
}
