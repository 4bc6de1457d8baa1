using System;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.Collections.List.Indexed;

using FileWrangler.Engine.RenameRules.Rules.Operation.Model;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation.Model
{
    /// <summary>
    ///     A text grid model to render the Rule_Lookup mapping list.
    /// </summary>
    public class LookupItemGridModel : TextGridModelSimple
    {
        #region Fields

        /// <summary>
        /// Header text for column 0; it is read on each header presentation, so changing it takes
        /// effect at the next repaint, since the setter does not call NotifyRefresh.
        /// </summary>
        private String _keyName   = "Key";

        private String _valueName = "Value";

        /// <summary>
        /// Null means an empty grid: zero rows and columns, and every Present method returns
        /// without writing to the presenter.
        /// </summary>
        private LookupEntryCollection _dataSource;

        #endregion

        #region Properties

        public String KeyName
        {
            get => _keyName;
            set => _keyName = value;
        }

        public String ValueName
        {
            get => _valueName;
            set => _valueName = value;
        }

        /// <summary>
        ///     The LookupEntryCollection being displayed.
        /// </summary>
        public LookupEntryCollection DataSource
        {
            get => _dataSource;
            set
            {
                // Refreshes only on a different reference or value; edits inside the same
                // collection do not pass through here and do not trigger a refresh.
                if (!Object.Equals(_dataSource, value))
                {
                    _dataSource = value;

                    NotifyRefresh();
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        ///     Column count is 2 (Key and Value) while a data source is set
        /// </summary>
        public override Int32 ColumnCount => _dataSource != null ? 2 : 0;

        /// <summary>
        ///     Row count is the number of mappings
        /// </summary>
        public override Int32 RowCount => _dataSource != null ? _dataSource.Count : 0;

        /// <summary>
        /// Left empty, so the corner cell shows nothing.
        /// </summary>
        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            
        }

        /// <summary>
        ///     Present column headers (Key and Value)
        /// </summary>
        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            if (_dataSource == null) return;

            // Only columns 0 and 1 exist, matching ColumnCount; any other column index leaves the
            // presenter unchanged.
            switch (presenter.Column)
            {
                case 0:
                    presenter.ColumnID   = 0;
                    presenter.ColumnName = _keyName;
                    break;

                case 1:
                    presenter.ColumnID   = 1;
                    presenter.ColumnName = _valueName;
                    break;
            }
        }

        /// <summary>
        ///     Present row headers (just the row number)
        /// </summary>
        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            if (_dataSource == null) return;

            // For measurement mode, call the base implementation
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                base.PresentRowHeader(presenter);

                return;
            }

            // For regular mode, set the row ID to the current row index
            Int32 row = presenter.Row;

            // Bounds check, so a row index left over from an older, larger collection is ignored.
            // Row 3 gets RowID 3, so the ID is the position in the collection.
            if (row >= 0 && row < _dataSource.Count)
            {
                presenter.RowID = (UInt64) row;
            }
        }

        /// <summary>
        ///     Present cell content for both columns of the lookup table
        /// </summary>
        public override void PresentCell(CellPresenterCellText presenter)
        {
            if (_dataSource == null) return;

            Int32 row    = presenter.Row;
            Int32 column = presenter.Column;

            // Same bounds check as the row header; for example, with 4 entries rows 0 to 3 are
            // shown and row 4 is skipped.
            if (row >= 0 && row < _dataSource.Count)
            {
                switch (column)
                {
                    case 0: // Key column
                        presenter.ColumnID = 0;

                        presenter.RowID = (UInt64) row;

                        presenter.CellText = _dataSource[row].Key;
                        break;

                    case 1: // Value column
                        presenter.ColumnID = 1;

                        presenter.RowID = (UInt64) row;

                        presenter.CellText = _dataSource[row].Value;
                        break;
                }
            }
        }

        #endregion
    }
}
