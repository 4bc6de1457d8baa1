/*
 * Maps each sort column to the property path that PropertyAccessor resolves on a rename entry.
 * Random maps to "*", which PropertyAccessor resolves to no path.
 */
using System.Collections.Generic;
using System.Linq;
using FileWrangler.Engine.RenameRules.Constant;

namespace FileWrangler.Engine.Operation.Sorting.Macro
{
    internal class ColumnMapper
    {
        private static readonly Dictionary<SortColumn, string> _propertyMap = new Dictionary<SortColumn, string>
        {
            {SortColumn.Random, "*"},
            {SortColumn.Name, "CurrentName"},
            {SortColumn.Path, "Physical.LocalPath"},
            {SortColumn.PathDepth, "Physical.Depth"},
            {SortColumn.Size, "Physical.Size"},
            {SortColumn.DateModified, "Physical.LastModified"},
            {SortColumn.DateCreate, "Physical.Created"},
            {SortColumn.DateLastAccess, "Physical.LastAccessed"}
        };

        public static string GetSortProperty(SortColumn sortColumn)
        {
            string propertyName;
            // Columns not in the map give an empty string.
            return _propertyMap.TryGetValue(sortColumn, out propertyName) ? propertyName : string.Empty;
        }

        public static Dictionary<string, SortColumn> GetPathToEnumMap()
        {
            // Inverts the map; every path in it is distinct, so ToDictionary meets no duplicate
            // key.
            return _propertyMap.ToDictionary(pair => pair.Value, pair => pair.Key);
        }
    }
}
