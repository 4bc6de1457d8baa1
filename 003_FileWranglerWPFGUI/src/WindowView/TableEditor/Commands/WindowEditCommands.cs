/*
 * Declares the table editor's edit commands as static RoutedRPSCommand fields and builds them in
 * the static constructor, which the runtime runs once before the class is first used. Each command
 * gets a display name, this class as owner type, an image resource key and a help text. Field
 * names and display names do not always share word order, for example SortRows is shown as "Rows
 * Sort" and DeleteDuplicateRows as "Rows Delete Duplicate", so search for both when tracing a
 * command.
 */
using WelmeLio.Core.WPFGUI.Command.Model;
using System.Linq;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Commands
{
    public static class WindowEditCommands
    {
        /// <summary>
        /// Row insertion relative to the selected row, or at the end of the table.
        /// </summary>
        public static RoutedRPSCommand RowsAddAbove;
        public static RoutedRPSCommand RowsAddBelow;
        public static RoutedRPSCommand RowsAddAppend;

        /// <summary>
        /// Commands that copy or remove the selected rows.
        /// </summary>
        public static RoutedRPSCommand RowsDuplicateAbove;
        public static RoutedRPSCommand RowsDuplicateBelow;
        public static RoutedRPSCommand RowsDelete;

        public static RoutedRPSCommand SortRows;

        /// <summary>
        /// Whole-table clean-up commands, which act on all rows rather than on the selection.
        /// </summary>
        public static RoutedRPSCommand RowsDeleteEmpty;
        public static RoutedRPSCommand DeleteDuplicateRows;
        public static RoutedRPSCommand RowsDeleteAll;

        /// <summary>
        /// Paste variants that differ in where the clipboard data lands and, for PasteTransparent,
        /// in keeping target cells whose source cell is empty.
        /// </summary>
        public static RoutedRPSCommand PasteInsert;
        public static RoutedRPSCommand PasteAppend;
        public static RoutedRPSCommand PasteTransparent;

        /// <summary>
        /// Display commands that change how the grid is shown rather than its data.
        /// </summary>
        public static RoutedRPSCommand AutoSizeColumnWidth;

        public static RoutedRPSCommand ZoomIn;
        public static RoutedRPSCommand ZoomOut;
        public static RoutedRPSCommand ZoomReset;

        /// <summary>
        /// Commands that set or clear the document's selection.
        /// </summary>
        public static RoutedRPSCommand SelectAll;
        public static RoutedRPSCommand SelectNone;

        static WindowEditCommands()
        {
            // The first argument is the name shown to the user and the second ties the command to
            // this class as its owner.
            RowsAddAbove = new RoutedRPSCommand("Rows Add Above", typeof(WindowEditCommands));
            RowsAddAbove.ImageResource = "table-row-add_2";
            RowsAddAbove.HelpText = "Add a new Row above the selected Row.";

            RowsAddBelow = new RoutedRPSCommand("Rows Add Below", typeof(WindowEditCommands));
            RowsAddBelow.ImageResource = "table-row-add";
            RowsAddBelow.HelpText = "Add a new Row below the selected Row.";

            RowsAddAppend = new RoutedRPSCommand("Rows Add Append", typeof(WindowEditCommands));
            RowsAddAppend.ImageResource = "table-row-arrow-down-2";
            RowsAddAppend.HelpText = "Add a new Row to the end of the Table.";

            RowsDuplicateAbove = new RoutedRPSCommand("Rows Duplicate Above", typeof(WindowEditCommands));
            RowsDuplicateAbove.ImageResource = "table-row-documents_2";
            RowsDuplicateAbove.HelpText = "Duplicate the selected Rows above their current position.";

            RowsDuplicateBelow = new RoutedRPSCommand("Rows Duplicate Below", typeof(WindowEditCommands));
            RowsDuplicateBelow.ImageResource = "table-row-documents";
            RowsDuplicateBelow.HelpText = "Duplicate the selected Rows below their current position.";

            RowsDelete = new RoutedRPSCommand("Rows Delete", typeof(WindowEditCommands));
            RowsDelete.ImageResource = "table-row-delete";
            RowsDelete.HelpText = "Delete the selected Rows.";            

            SortRows = new RoutedRPSCommand("Rows Sort", typeof(WindowEditCommands));
            SortRows.ImageResource = "sort-custom";
            SortRows.HelpText = "Sort the Table by the selected Columns.";

            RowsDeleteEmpty = new RoutedRPSCommand("Rows Delete Empty", typeof(WindowEditCommands));
            RowsDeleteEmpty.ImageResource = "table-row_2";
            RowsDeleteEmpty.HelpText = "Remove all empty Rows from the Table.";

            DeleteDuplicateRows = new RoutedRPSCommand("Rows Delete Duplicate", typeof(WindowEditCommands));
            DeleteDuplicateRows.ImageResource = "remove-duplicates-cancel-2";
            DeleteDuplicateRows.HelpText = "Remove all duplicate Rows from the Table.";

            RowsDeleteAll = new RoutedRPSCommand("Rows Delete All", typeof(WindowEditCommands));
            RowsDeleteAll.ImageResource = "table-row-close-window-filled";
            RowsDeleteAll.HelpText = "Remove all Rows from the Table.";

            PasteInsert = new RoutedRPSCommand("Paste Insert", typeof(WindowEditCommands));
            PasteInsert.ImageResource = "clipboard-arrow-left-2";
            PasteInsert.HelpText = "Paste the contents of the clipboard into the Document at the current position in the Document.";

            PasteAppend = new RoutedRPSCommand("Paste Append", typeof(WindowEditCommands));
            PasteAppend.ImageResource = "clipboard-arrow-down-2";
            PasteAppend.HelpText = "Paste the contents of the clipboard into the Document at the end of the Document.";

            PasteTransparent = new RoutedRPSCommand("Paste Transparent", typeof(WindowEditCommands));
            PasteTransparent.ImageResource = "clipboard-cleanup";
            PasteTransparent.HelpText = "Paste the contents of the clipboard into the Document but don't overwrite if the source is empty.";

            // The zoom and auto-size commands have empty help text, so only their names and images
            // describe them.
            ZoomIn = new RoutedRPSCommand("Zoom In", typeof(WindowEditCommands));
            ZoomIn.ImageResource = "zoom-in";
            ZoomIn.HelpText = string.Empty;

            ZoomOut = new RoutedRPSCommand("Zoom Out", typeof(WindowEditCommands));
            ZoomOut.ImageResource = "zoom-out";
            ZoomOut.HelpText = string.Empty;

            ZoomReset = new RoutedRPSCommand("Zoom Reset", typeof(WindowEditCommands));
            ZoomReset.ImageResource = "zoom-cancel";
            ZoomReset.HelpText = string.Empty;

            AutoSizeColumnWidth = new RoutedRPSCommand("Auto Size Column Width", typeof(WindowEditCommands));
            AutoSizeColumnWidth.ImageResource = "cell-size-width";
            AutoSizeColumnWidth.HelpText = string.Empty;

            SelectAll = new RoutedRPSCommand("Select All", typeof(WindowEditCommands));
            SelectAll.ImageResource = "select-all";
            SelectAll.HelpText = "Select the entire contents of the Document.";

            SelectNone = new RoutedRPSCommand("Select None", typeof(WindowEditCommands));
            SelectNone.ImageResource = "select-none";
            SelectNone.HelpText = "Clear the Documents current selection.";
        }
    }
}
