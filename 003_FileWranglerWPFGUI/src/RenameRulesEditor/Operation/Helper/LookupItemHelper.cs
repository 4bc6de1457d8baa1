using System;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using FileWrangler.Engine.RenameRules.Rules.Operation.Model;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation.Helper
{
    /// <summary>
    ///     Helper class for converting between LookupEntryCollection and Table formats
    /// </summary>
    public static class LookupItemHelper
    {
        /// <summary>
        ///     Process the lookup entries into a table
        /// </summary>
        /// <param name="lookupItems">The LookupEntryCollection to process</param>
        /// <param name="keyName">Name of the key column.</param>
        /// <param name="valueName">Name of the value column.</param>
        /// <returns>The processed table</returns>
        public static Table ToTable(this LookupEntryCollection lookupItems, String keyName, String valueName)
        {
            // Columns are always created, so a null collection gives a two-column table with no
            // rows.
            Table texttable = new Table();

            // Both columns are added within one edit block, and rows are added only after EndEdit.
            texttable.Columns.BeginEdit();

            texttable.Columns.Add(keyName,   TextType.String);
            texttable.Columns.Add(valueName, TextType.String);

            texttable.Columns.EndEdit();

            if (lookupItems != null)
            {
                foreach (LookupEntry entry in lookupItems)
                {
                    Row row = texttable.CreateRow();

                    // The order must match FromTable, which reads the key from cell 0 and the
                    // value from cell 1.
                    row[0] = entry.Key;
                    row[1] = entry.Value;

                    texttable.Rows.Add(row);
                }
            }

            return texttable;
        }

        /// <summary>
        ///     Convert a table into a LookupEntryCollection
        /// </summary>
        /// <param name="tableFill">The table to convert</param>
        /// <returns>The converted LookupEntryCollection</returns>
        public static LookupEntryCollection FromTable(this IReportSource tableFill)
        {
            LookupEntryCollection lookupItems = new LookupEntryCollection();

            // Throws on a null table, unlike ToTable, which accepts a null collection.
            foreach (Row row in tableFill.Rows)
            {
                lookupItems.Add(new LookupEntry(row[0], row[1]));
            }

            return lookupItems;
        }
    }
}
