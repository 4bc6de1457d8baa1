/*
 * Pastes the clipboard into the grid. A serialized cell block found by ClipboardManager takes
 * priority over clipboard text; text is parsed into a cell block with DefaultFormat or a default
 * CSV paste configuration, plus AutoDetectOptions. The block is then placed according to the
 * CellPlacement parameter: a single value fills the whole selection, and a one-row block as wide
 * as the selection fills every selected row. Whole-row blocks are inserted as rows, and anything
 * else is inserted at an anchor cell. All edits run between BeginCapture and EndCapture so the
 * returned grid change holds them.
 */
using FileWrangler.WPFGUI.Macro;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Constant;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Configuration;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System;
using System.Windows;
using Clipboard = System.Windows.Clipboard;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Edit;

public class CmdActionPasteView : CmdActionBase
{
    /// <summary>
    /// Both properties start as null, which makes Execute fall back to the default paste
    /// configuration and hand null detection options to the text parser.
    /// </summary>
    public CmdActionPasteView()
    {
        StructureChange = true;
        AutoDetectOptions = null;
        DefaultFormat = null;
    }

    public ExchangeOptionsCSV AutoDetectOptions { get; set; }

    public IConfiguration DefaultFormat { get; set; }

    /// <summary>
    /// Paste from clipboard into the grid
    /// </summary>
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        var view = context.Document.DataView;
        var selection = context.Presenter.Selection;
        var cellIterator = new CellIteratorSource(view, selection.Bounds);

        // Get placement operator from supplied parameters
        var cellPlacement = objParams.GetParameter(CellPlacement.Overwrite);
        // OverwriteTransparent is folded into Overwrite so the later checks only test Overwrite,
        // while the flag carries the transparency down to each set or insert call.
        var boolOverwriteTransparent = false;
        if (cellPlacement == CellPlacement.OverwriteTransparent)
        {
            cellPlacement = CellPlacement.Overwrite;
            boolOverwriteTransparent = true;
        }

        // Handle serialized clipboard data
        var strCbb = ClipboardManager.GetCellBlockPath();
        // A non-empty cell-block path means a serialized block is available, and it is used
        // instead of the clipboard text.
        if (!string.IsNullOrEmpty(strCbb))
        {
            var objCbb = ClipboardManager.LoadCellBlock(strCbb, true);
            // If the block fails to load, the paste stops before any capture has begun, so nothing
            // is recorded.
            if (objCbb == null)
            {
                return null;
            }


            view.Source.BeginCapture();

            // For example, one copied value with a 3×2 selection sets all six cells to that value.
            if ((cellPlacement == CellPlacement.Overwrite) && objCbb.IsSingle())
            {
                view.RangeSetValue(cellIterator, objCbb[0, 0], boolOverwriteTransparent);
            }
            else if ((cellPlacement == CellPlacement.Overwrite) && objCbb.IsBlock() && (objCbb.Rows.Count == 1) && (objCbb.Columns.Count == selection.Bounds.Width))
            {
                view.RangeSetValues(selection.Bounds, objCbb.GetRowData(0), boolOverwriteTransparent);
            }
            else if (objCbb.IsRows())
            {
                var intRow = selection.Bounds.TopRow;

                if (cellPlacement == CellPlacement.Append)
                {
                    intRow = view.Rows.Count;
                }
                else
                {
                    intRow = selection.Bounds.TopRow;
                    if (selection.IsRows())
                    {
                        view.RowsDelete(cellIterator);
                    }
                }

                view.RowsInsert(intRow, objCbb);
                context.Presenter.SelectRows(intRow, objCbb.Rows.Count);
                context.Presenter.GotoRow(intRow);
            }
            else
            {
                Cell objCell;

                if (cellPlacement == CellPlacement.Append)
                {
                    // Append anchors the block one row past the end of the view, in the
                    // selection's left column; otherwise the anchor is the selection's top-left
                    // cell.
                    objCell = new Cell(selection.Bounds.LeftColumn, view.Rows.Count);
                }
                else
                {
                    objCell = new Cell(selection.Bounds.LeftColumn, selection.Bounds.TopRow);
                }

                var rectDestination = new CellRect(objCell, objCbb);

                // The third argument is true only for Overwrite, so the other placements insert
                // the block rather than writing over existing cells.
                view.RangeInsert(objCell, objCbb, cellPlacement == CellPlacement.Overwrite, boolOverwriteTransparent); 
                context.Presenter.SelectCells(rectDestination);
                context.Presenter.GotoRow(objCell.Row);
            }

            return new ActionCaptureGridChange(this, context, 
                selection,
                view.Source.EndCapture());
        }
        else // Handle text data
        {
            string strCB;

            // Reading the system clipboard can throw while another process holds it. Any exception
            // ends the paste before a capture is started.
            try
            {
                strCB = ClipboardHelper.GetClipboardText(Clipboard.GetDataObject());
            }
            catch (Exception)
            {
                return null;
            }

            if (strCB != null)
            {
                IConfiguration objConfig;
                CellBlock objCBB;
                Cell objCell;

                objConfig = DefaultFormat ?? ConfigurationExtensions.CreateDefault_PasteCSV();
                // A null block from parsing means nothing could be pasted, and no capture is
                // started.
                objCBB = CellBlockExtensions.ToCellBlock(strCB, AutoDetectOptions, objConfig.AdaptForPaste());

                if (objCBB == null)
                {
                    return null;
                }

                if (cellPlacement == CellPlacement.Append)
                {
                    objCell = new Cell(selection.Bounds.LeftColumn, view.Rows.Count);
                }
                else
                {
                    objCell = new Cell(selection.Bounds.LeftColumn, selection.Bounds.TopRow);
                }


                view.Source.BeginCapture();

                // Select assign the single cell value
                if ((cellPlacement == CellPlacement.Overwrite) && objCBB.IsSingle())
                {
                    view.RangeSetValue(cellIterator, objCBB[0, 0], boolOverwriteTransparent);
                }
                else if ((cellPlacement == CellPlacement.Overwrite) && objCBB.IsBlock() && (objCBB.Rows.Count == 1) && (objCBB.Columns.Count == selection.Bounds.Width))
                {
                    view.RangeSetValues(selection.Bounds, objCBB.GetRowData(0), boolOverwriteTransparent);
                }
                else
                {
                    view.RangeInsert(objCell, objCBB, cellPlacement == CellPlacement.Overwrite, boolOverwriteTransparent);
                    var rectDestination = new CellRect(objCell, objCBB);
                    context.Presenter.SelectCells(rectDestination);
                    context.Presenter.GotoRow(objCell.Row);
                }

                return new ActionCaptureGridChange(this, context, 
                    selection,
                    view.Source.EndCapture());
            }
        }

        // Reached only when the clipboard held no text.
        return null;
    }

    /// <summary>
    /// Enablement depends only on whether clipboard data exists, not on the selection.
    /// </summary>
    public static bool CanExecute(ActionContext context, object objParams)
    {
        if (ClipboardManager.HaveClipboardData())
        return true;

     return false;
    }
}
