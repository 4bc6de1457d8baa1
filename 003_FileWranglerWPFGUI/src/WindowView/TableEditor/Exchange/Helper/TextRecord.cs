/*
 * Formats one table row as text, one line per column, with the column name and the cell value
 * separated by a tab; a null cell appears as nothing after the tab.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Linq;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper
{
    public class TextRecord
    {
        private readonly StringBuilder _twOut;

        public TextRecord()
        {
            _twOut = new StringBuilder();
        }

        /// <summary>
        /// The record number is clamped into range: -4 becomes 0, and 7 with 3 rows becomes 2. The
        /// builder is shared and cleared after each call, so one instance serves one call at a
        /// time.
        /// </summary>
        public string FormatRecord(ICellSource dsSource, int nRecordNumber)
        {
            nRecordNumber = Math.Max(nRecordNumber, 0);
            nRecordNumber = Math.Min(nRecordNumber, dsSource.Rows.Count - 1);

            foreach (var col in dsSource.Columns)
            {
                _twOut.Append(col.Name);
                _twOut.Append("\t");

                string dataOut = dsSource.Rows[nRecordNumber][col];
                if (dataOut == null)
                {
                    dataOut = string.Empty;
                }

                _twOut.Append(dataOut);

                _twOut.AppendLine();
            }

            string strRecord = _twOut.ToString();

            _twOut.Length = 0;

            return strRecord;
        }
    }
}
