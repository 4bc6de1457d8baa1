/*
 * Moves table data between CellBlock objects and CSV text, and copies cells into a block. Capture
 * and ToCellBlock wrap their changes in BeginLoad and EndLoad inside try/finally, so the block
 * leaves load mode even when an exception escapes. ToText writes every row through a CSV target
 * into an in-memory buffer. ToCellBlock reads rows back from a CSV source and widens the block
 * when a row has more fields than the schema.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Macro;

namespace FileWrangler.WPFGUI.Macro
{
    // Extension methods
    public static class CellBlockExtensions
    {
        /// <summary>
        /// Adds one cell to cbTarget for every cell the iterator yields, at that cell's row and the
        /// iterator's single Column, and passes viewUpdate through to AddCell.
        /// </summary>
        static public void Capture(this CellBlock cbTarget, View viewUpdate, ICellIteratorSource cellIterator)
        {
            try
            {
                // Mark updshield
                cbTarget.BeginLoad();

                // Copy cell captures from cut
                foreach (Cell cell in cellIterator.Cells())
                    cbTarget.AddCell(viewUpdate, cell.Row, cellIterator.Column);

            }
            finally
            {
                // Reset updshield
                cbTarget.EndLoad();
            }
        }

        /// <summary>
        /// Runs Open, then one WriteRow per row in Rows order, then Close, and only after that
        /// reads BufferText; the null argument passes no auto-detect options, unlike ToCellBlock.
        /// </summary>
        static public string ToText(this CellBlock cellSave, WindowView.TableEditor.Exchange.Interface.IConfiguration configuration)
        {
            WindowView.TableEditor.Exchange.Container.BufferContainer bufferBlock = new WindowView.TableEditor.Exchange.Container.BufferContainer();

            WindowView.TableEditor.Exchange.Interface.ITarget targetBlock = AdapterMacros.CreateCSVAdaptor(configuration, null, bufferBlock).CreateTarget();
            int iRow = 0;

            // Start block save
            targetBlock.Open(cellSave.Columns);

            // Save all rows
            for (; iRow < cellSave.Rows.Count; iRow += 1)
                targetBlock.WriteRow(cellSave.Columns, cellSave.Rows[iRow]);

            // End block save
            targetBlock.Close(cellSave.Columns, true);

            // Return the buffer with the text
            return bufferBlock.BufferText;

        }

        /// <summary>
        /// Returns null for null or empty text without creating an adapter; otherwise the schema
        /// from OpenSchema gives the starting columns, and autoDetectOptions goes to the CSV
        /// adapter.
        /// </summary>
        static public CellBlock ToCellBlock(this String strSource, WindowView.TableEditor.Exchange.Configuration.ExchangeOptionsCSV autoDetectOptions, WindowView.TableEditor.Exchange.Interface.IConfiguration configuration)
        {
            if (String.IsNullOrEmpty(strSource))
                return null;

            CellBlock cellBlock = null;

            WindowView.TableEditor.Exchange.Container.BufferContainer bufferBlock = new WindowView.TableEditor.Exchange.Container.BufferContainer(strSource);

            // The using block disposes the source once loading ends, including when an exception
            // is thrown.
            using (WindowView.TableEditor.Exchange.Interface.ISource loaderSource = AdapterMacros.CreateCSVAdaptor(configuration, autoDetectOptions, bufferBlock).CreateSource())
            {
                // Load the block
                ColumnCollection ColExportOrder = loaderSource.OpenSchema();
                cellBlock = new CellBlock(ColExportOrder);
                try
                {
                    // Start the load - all signals are changed to avoid change events
                    cellBlock.BeginLoad();

                    // Store each row
                    List<String> strRowData;
                    while ((strRowData = loaderSource.FetchRowText()) != null)
                    {
                        // Example: with 3 schema columns, a first row of 5 fields adds two columns
                        // with empty names, so all 5 values are stored.
                        if (strRowData.Count > ColExportOrder.Count)
                            ExpandColumns(cellBlock, strRowData.Count);

                        // Create and store row
                        Row rowBlock = cellBlock.CreateRow();
                        cellBlock.Rows.Add(rowBlock);

                        // First set all row data
                        for (int iColumnCell = 0; iColumnCell < Math.Min(cellBlock.Columns.Count, strRowData.Count); iColumnCell++)
                        {
                            // Only the first min(column count, field count) values are copied, so
                            // a row shorter than the block leaves its trailing cells unset.
                            Column column = cellBlock.Columns[iColumnCell];
                            rowBlock[column] = strRowData[iColumnCell];
                        }
                    }

                    // Finally update the shape
                    cellBlock.UpdateShapeFromCells();
                }
                finally
                {
                    // End the data load
                    cellBlock.EndLoad();
                }
            }
            // The block is returned after EndLoad has run, so callers receive it out of load mode.
            return cellBlock;
        }

        /// <summary>
        /// Appends columns named with the empty string until the count reaches rowColumns; a count
        /// already at or above it adds nothing.
        /// </summary>
        static void ExpandColumns(CellBlock cellBlock, int rowColumns)
        {
            while (cellBlock.Columns.Count < rowColumns)
            {
                cellBlock.Columns.Add(String.Empty);
            }
        }

        /// <summary>
        /// True as soon as any entry is non-null and non-empty; an empty array, or one holding only
        /// null or empty strings, gives false.
        /// </summary>
        static bool IsLineValid(string[] rowData)
        {
            for (int i = 0; i < rowData.Length; i++)
            {
                if (!String.IsNullOrEmpty(rowData[i]))
                    return true;
            }

            return false;
        }
    }
}
