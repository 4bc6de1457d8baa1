/*
 * Copies the selected cells of the table view to the system clipboard in several formats at once.
 * Execute checks for a non-empty selection, captures the cells inside the selection bounds into a
 * CellBlock, reshapes it to the selection shape and stores its serialized form under a private
 * format name. It also adds plain Unicode text and CSV forms so other applications can paste it,
 * writes the data object to the clipboard and raises the RefreshClipboard flag. No undo capture is
 * returned, because the document is not changed.
 */
using FileWrangler.WPFGUI.Macro;
using FileWrangler.WPFGUI.WindowView.TableEditor;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Windows;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Edit
{
    public class CmdActionCopyView : CmdActionBase
    {
        public CmdActionCopyView()
        {
            this.DefaultFormat = null;
        }

        /// <summary>
        /// Format used for the multi-cell text form; when left null, a default CSV copy
        /// configuration is created on each Execute.
        /// </summary>
        public IConfiguration DefaultFormat { get; set; }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;

            View view = context.Document.DataView;
            CellSelection cellSelection = context.Presenter.Selection;

            CellIteratorSource ciSource = new CellIteratorSource(view, cellSelection.Bounds);

            IConfiguration defaultFormat = DefaultFormat ?? ConfigurationExtensions.CreateDefault_CopyCSV();

            DataObject dataObject = new DataObject();

            //Copy Cells.
            CellBlock cellBlock = new CellBlock();
            CellBlockExtensions.Capture(cellBlock, view, ciSource);
            // The capture walks the rectangular bounds, so the selection's shape is applied
            // afterwards to match the cells actually selected.
            cellBlock.UpdateShape(cellSelection.Shape);

            string strBlob = ClipboardManager.SaveCellBlock(cellBlock);

            dataObject.SetData("TextStoreEditable.CellBlock", strBlob);

            //This can be attempted to be paste in another application
            // e.g. MS Office and it treats it as a String as the objectType cannot be resolved. 
            // We need to provide another common format.
            string strData;

            // One cell is copied as its raw value, so pasting it elsewhere gives no delimiters or
            // quoting; two or more cells are formatted through defaultFormat.
            if (cellBlock.CellCount == 1)
            {
                //Single Cell so just punt it as the textual data
                strData = cellBlock.GetValue(0, 0);

            }
            else
            {
                //Copy formated Cells
                strData = CellBlockExtensions.ToText(cellBlock, defaultFormat);
            }

            // When the text is null or empty, only the private cell-block format goes onto the
            // clipboard.
            if (!String.IsNullOrEmpty(strData))
            {
                dataObject.SetData(DataFormats.UnicodeText, strData, true);
                dataObject.SetData(DataFormats.CommaSeparatedValue, strData, true);
            }

            ClipboardHelper.SetDataObjectSafe(dataObject, true);

            // Tells the caller that the clipboard contents changed.
            this.RefreshClipboard = true;

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!context.Presenter.Selection.IsEmpty())
                return true;

            return false;
        }
    }
}
