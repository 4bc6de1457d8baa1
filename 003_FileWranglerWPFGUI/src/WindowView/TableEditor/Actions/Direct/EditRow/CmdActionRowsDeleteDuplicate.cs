/*
 * Removes repeated rows and keeps the first occurrence of each. Rows are compared across all view
 * columns through a RowAccessor built from MatchCase, IgnoreSymbols and the current culture. A
 * hash set of RowCompRef wrappers remembers the rows already seen. The repeats are removed as one
 * block inside a capture, and their count is reported in ResultMessage.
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

public class CmdActionRowsDeleteDuplicate : CmdActionBase
{
    public CmdActionRowsDeleteDuplicate()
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
        var blocks = new HashSet<RowCompRef>();
        RowCompRef check;
        Row row;
        var list = new List<Row>();
        CultureInfo culture = CultureInfo.CurrentCulture;

        var rowCompRow = new RowAccessor(view.Columns.ToArray(), MatchCase, IgnoreSymbols, culture);

        for (int numRow = 0, numMax = view.Rows.Count - 1; numRow <= numMax; numRow++)
        {
            row = view.Rows[numRow];

            check = new RowCompRef(rowCompRow, row);

            {
                // Matching is decided by RowCompRef's equality and hashing. For example, rows A,
                // B, A, A mark the rows at indices 2 and 3 as repeats, giving the message "2 rows
                // removed".
                if (blocks.Contains(check))
                {
                    list.Add(row);
                }
                else
                {
                    blocks.Add(check);
                }
            }
        }

        // The scan finishes before the capture begins, so only the removal is recorded.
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
