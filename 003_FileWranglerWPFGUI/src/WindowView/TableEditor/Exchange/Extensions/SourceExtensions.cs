/*
 * Reads the remaining rows of an ISource lazily and projects each one into a fixed column order,
 * with an optional filter.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Extensions
{
    public static class SourceExtensions
    {
        /// <summary>
        /// mappings[i] is the input column index for output column i; null or out-of-range indexes
        /// yield null, and values are trimmed. For example, mappings {2, null, 0} on row [" a ",
        /// "b", "c "] gives ["c", null, "a"]. The same array is reused for every row, so callers
        /// must copy it to keep a row past the next step.
        /// </summary>
        public static IEnumerable<string[]> ReadMappedRows(this ISource source, int?[] mappings, Func<string[], bool> filterRow)
        {
            string[] valuesRet = new string[mappings.Length];

            List<string> rowIn;
            while ((rowIn = source.FetchRowText()) != null)
            {
                for (int pass = 0; pass < mappings.Length; pass++)
                {
                    int? nItem = mappings[pass];
                    if (nItem != null && nItem >= 0 && nItem < rowIn.Count)
                    {
                        string strValue = rowIn[nItem.Value];
                        strValue = strValue?.Trim();
                        valuesRet[pass] = strValue;
                    }
                    else
                    {
                        valuesRet[pass] = null;
                    }
                }

                if (filterRow == null || filterRow(valuesRet))
                {
                    yield return valuesRet;
                }
            }
        }
    }
}
