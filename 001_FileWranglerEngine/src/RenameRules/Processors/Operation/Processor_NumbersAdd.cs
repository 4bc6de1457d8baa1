/*
 * Adds a counter to each file name. The counter comes from the file's position after the whole
 * file list is sorted by up to three chosen columns. On first use, CheckNumberMap sorts a copy of
 * the list and records each file's rank by its index. Each later call turns that rank into start +
 * step × rank, writes it as a padded Arabic or Roman number, and places it with
 * ProcessorAddTextAction. Ranks can restart from zero for each folder.
 */
using System;
using System.Text;
using FileWrangler.Engine.Operation.Model;
using FileWrangler.Engine.Operation.Sorting;
using FileWrangler.Engine.Operation.Sorting.Macro;
using WelmeLio.Core.Text.Common;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Processors.Shared;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
    public class Processor_NumbersAdd : ProcessorBase
    {
        #region Fields

        private readonly SortColumn _sortColumn1;
        private readonly SortDirection _sortDirection1;

        private readonly SortColumn _sortColumn2;
        private readonly SortDirection _sortDirection2;

        private readonly SortColumn _sortColumn3;
        private readonly SortDirection _sortDirection3;

        private readonly bool _bResetOnDirChange;

        private readonly NumberTypes _numberType;
        private readonly int _nStart;
        private readonly int _nStep;
        private readonly int _nZeroPadding;
        private readonly String _strTextPadding;
        private readonly ProcessorAddTextAction _ataAdd;

        /// <summary>
        /// Maps a file's Index to its rank in sorted order. It is built once, on the first
        /// ProcessValue call, and reused for the processor's lifetime.
        /// </summary>
        private int[] _aintIndexMap;
        private string _strFormat;
        /// <summary>
        /// Shared by all instances and built lazily by RenameFileSortMembers.
        /// </summary>
        private static PropertyAccessorCache<RenameFile> _propertyAccessorCache;

        #endregion

        public Processor_NumbersAdd(Rule_NumbersAdd rbBuild)
            :
            base(rbBuild)
        {
            _sortColumn1 = rbBuild.SortColumn1;
            _sortDirection1 = rbBuild.SortDirection1;
            _sortColumn2 = rbBuild.SortColumn2;
            _sortDirection2 = rbBuild.SortDirection2;
            _sortColumn3 = rbBuild.SortColumn3;
            _sortDirection3 = rbBuild.SortDirection3;

            _bResetOnDirChange = rbBuild.ResetOnDirChange;

            _numberType = rbBuild.NumberType;
            _nStart = rbBuild.Start;
            _nStep = rbBuild.Step;
            _nZeroPadding = rbBuild.ZeroPadding;
            _strTextPadding = rbBuild.TextPadding;
            _ataAdd = new ProcessorAddTextAction(rbBuild.Position);
            Initialize();
        }

        public override string ProcessValue(IProcessorContext processorContext, string strSource)
        {
            if (string.IsNullOrEmpty(strSource))
                strSource = string.Empty;

            StringBuilder sbBuilder = new StringBuilder();

            CheckNumberMap(processorContext);
            // Example: start 1 and step 10 with rank 2 gives 1 + 10 × 2 = 21. The long local holds
            // the result, but the product itself is computed in int.
            long nValue = _nStart + (_nStep * _aintIndexMap[processorContext.Index]);

            sbBuilder.Length = 0;

            switch (_numberType)
            {
                case NumberTypes.Arabic:
                    sbBuilder.AppendFormat(_strFormat, nValue);
                    break;
                case NumberTypes.RomanNumeral:
                    // Out-of-range values leave the builder empty, so only the padding text (if
                    // any) is added.
                    if (RomanNumeral.IsInRange(nValue))
                    {
                        sbBuilder.AppendFormat(_strFormat, RomanNumeral.To((uint) nValue));
                    }
                    break;
            }

            switch (_ataAdd.TextAction)
            {
                case AddTextAction.Action.AddEnd:
                case AddTextAction.Action.AddFront:
                    // The padding text is put before the number only when IsAtStart is false for
                    // this source and number length, and after it only when IsAtEnd is false.
                    // Other actions get no padding.
                    if (!_ataAdd.IsAtStart(strSource, sbBuilder.Length))
                        sbBuilder.Insert(0, _strTextPadding);
                    if (!_ataAdd.IsAtEnd(strSource, sbBuilder.Length))
                        sbBuilder.Append(_strTextPadding);
                    break;
            }

            return _ataAdd.Process(strSource, sbBuilder.ToString());
        }

        /// <summary>
        /// Lists the sortable file properties by path with their display labels. The null key
        /// stands for no sorting and "*" for random order.
        /// </summary>
        public static PropertyAccessorCache<RenameFile> RenameFileSortMembers
        {
            get
            {
                if (_propertyAccessorCache == null)
                {
                    _propertyAccessorCache = new PropertyAccessorCache<RenameFile>();
                    _propertyAccessorCache.Add(null, "<Not Sorted>");
                    _propertyAccessorCache.Add("*", "<Random>");
                    _propertyAccessorCache.Add("CurrentName", "Name");
                    _propertyAccessorCache.Add("Physical.LocalPath", "Path");
                    _propertyAccessorCache.Add("Physical.Depth", "Path Depth");
                    _propertyAccessorCache.Add("Physical.Size", "Size");
                    _propertyAccessorCache.Add("Physical.LastModified", "Date Modified");
                    _propertyAccessorCache.Add("Physical.Created", "Date Created");
                    _propertyAccessorCache.Add("Physical.LastAccessed", "Date Last Access");
                }
                return _propertyAccessorCache;
            }
        }

        private void Initialize()
        {
            StringBuilder sbBuilder = new StringBuilder();

            sbBuilder.Length = 0;
            sbBuilder.Append("{0");
            if (_nZeroPadding > 0)
            {
                sbBuilder.Append(":");
                // Writes one more zero than the padding value: padding 2 gives "{0:000}", so 7
                // becomes "007". Padding 0 or less leaves the plain "{0}".
                sbBuilder.Append('0',(_nZeroPadding + 1));
            }
            sbBuilder.Append("}");

            _strFormat = sbBuilder.ToString();
        }

        private void CheckNumberMap(IProcessorContext processorContext)
        {
            if (_aintIndexMap != null)
                return;

            int nIndex;
            // Sorts the array returned by _GetFileArray. Ranks are stored by each file's Index,
            // not by its position in this array.
            RenameFile[] arfSorted = processorContext.FileList._GetFileArray();
            nIndex = 0;

            MemberComparer<RenameFile> mcSorter = new MemberComparer<RenameFile>();

            // For per-folder numbering, the path goes on top as the first sort key, so files in
            // one folder end up together before the chosen columns order them. SizeLimit is raised
            // by one as this extra key is added.
            if (_bResetOnDirChange)
            {
                mcSorter.SizeLimit++;
                mcSorter.PushTop("Physical.LocalPath");
            }

            AddProperty(mcSorter, _sortColumn1, _sortDirection1);
            AddProperty(mcSorter, _sortColumn2, _sortDirection2);
            AddProperty(mcSorter, _sortColumn3, _sortDirection3);
            mcSorter.Resolve(RenameFileSortMembers);

            Array.Sort(arfSorted, mcSorter);

            _aintIndexMap = new int[arfSorted.Length];
            if (_bResetOnDirChange)
            {
                int nCurrent = 0;
                string strLastDir = string.Empty;
                for (; nIndex < arfSorted.Length; nIndex++)
                {
                    RenameFile rnFile = arfSorted[nIndex];
                    // The path is compared ignoring case. Each change of path resets the counter,
                    // so the first file of every folder gets rank 0.
                    if (
                        string.Compare(rnFile.Physical.LocalPath, strLastDir,
                            StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        strLastDir = rnFile.Physical.LocalPath;
                        nCurrent = 0;
                    }
                    _aintIndexMap[rnFile.Index] = nCurrent;
                    nCurrent++;
                }
            }
            else
            {
                // Without folder resets, the rank is simply the sorted position.
                for (; nIndex < arfSorted.Length; nIndex++)
                    _aintIndexMap[arfSorted[nIndex].Index] = nIndex;
            }
        }

        private void AddProperty(MemberComparer<RenameFile> mcSorter, SortColumn sortColumn, SortDirection sortDirection)
        {
            // A column that maps to no property path is skipped, so unused sort slots add no key.
            string strColumn = ColumnMapper.GetSortProperty(sortColumn);
            if (!string.IsNullOrEmpty(strColumn))
            {
                mcSorter.Add(strColumn,
                    sortDirection == Constant.SortDirection.Ascending
                        ? FileWrangler.Engine.Operation.Sorting.Constant.Direction.Ascending
                        : FileWrangler.Engine.Operation.Sorting.Constant.Direction.Descending);
            }
        }
    }
}
