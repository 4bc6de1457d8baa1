/*
 * Supplies a text grid with the headers and cells of a list of rename jobs: one row per
 * RenameListView and five fixed columns. The columns are a state image, the current icon and name,
 * and the new icon and name. The grid asks for headers and cells one at a time. Each request
 * relocates one of a few presenter instances owned by the model, fills it from the matching list
 * item and returns it, so a returned presenter is only valid until the next request of the same
 * kind. With no data source the grid reports zero rows and zero columns.
 */
using FileWrangler.Engine.Operation.Model;

using WelmeLio.Core.TextTable.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.Areas.ContextMenus;
using WelmeLio.Core.WPFGUI.Localisation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.ContextMenu;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;
using System.Windows;
using System.Windows.Media;

namespace FileWrangler.WPFGUI.WindowView.Progress.Model
{
    public class RenameListGridModel : TextGridModelBase
    {
        /// <summary>
        /// Items shown in the grid; rows are looked up by index into this collection.
        /// </summary>
        private RenameListViewCollection _dataSource;

        /// <summary>
        /// One shared presenter per header kind, reused for every request of that kind.
        /// </summary>
        private readonly CellPresenterGridHeader _gridPresenter = new CellPresenterGridHeader();
        private readonly CellPresenterColumnHeader _columnPresenter = new CellPresenterColumnHeader();
        private readonly CellPresenterRowHeader _rowPresenter = new CellPresenterRowHeader();

        /// <summary>
        /// Image columns use the icon presenter and the two name columns use the text presenter.
        /// </summary>
        private readonly CellPresenterCellText _cellPresenterText = new CellPresenterCellText();
        private readonly CellPresenterCellImage _cellPresenterIcon = new CellPresenterCellImage();

        public RenameListGridModel()
        {
        }

        public RenameListViewCollection DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                if (false == object.Equals(_dataSource, value))
                {
                    _ = _dataSource;
                    _dataSource = value;
                    _ = _dataSource;
                }
            }
        }

        /// <summary>
        /// Declared order is the on-screen column order, and Count gives the number of columns,
        /// five.
        /// </summary>
        private enum ColumnID
        {
            State,
            CurrentIcon,
            CurrentName,
            NewIcon,
            NewName,
            Count
        }
        public override int ColumnCount
        {
            get
            {
                if (_dataSource != null)
                {
                    return (int)ColumnID.Count;
                }
                return 0;
            }
        }
        public override int RowCount
        {
            get
            {
                if (_dataSource != null)
                {
                    return _dataSource.Count;
                }
                return 0;
            }
        }

        public override ICellPresenter GetGridHeader(ITextGridView view, CellState cellStatus)
        {
            // The grid header has no row or column, given as -1 for both; column headers use row
            // -1 and row headers column -1 the same way.
            _gridPresenter.Relocate(-1, -1, cellStatus, true);
            return _gridPresenter;
        }

        public override ICellPresenter GetColumnHeader(ITextGridView view, int column, CellState cellStatus)
        {
            _columnPresenter.Relocate(column, -1, cellStatus, false);
            if (_dataSource != null)
            {
                // Switches on the column that Relocate has just set; the two icon columns get an
                // empty title.
                switch ((ColumnID)_columnPresenter.Column)
                {
                    case ColumnID.State:
                        _columnPresenter.ColumnID = (uint)ColumnID.State;
                        _columnPresenter.ColumnName = "State";
                        break;
                    case ColumnID.CurrentIcon:
                        _columnPresenter.ColumnID = (uint)ColumnID.CurrentIcon;
                        _columnPresenter.ColumnName = string.Empty;
                        break;
                    case ColumnID.CurrentName:
                        _columnPresenter.ColumnID = (uint)ColumnID.CurrentName;
                        _columnPresenter.ColumnName = "Current Name";
                        break;
                    case ColumnID.NewIcon:
                        _columnPresenter.ColumnID = (uint)ColumnID.NewIcon;
                        _columnPresenter.ColumnName = string.Empty;
                        break;
                    case ColumnID.NewName:
                        _columnPresenter.ColumnID = (uint)ColumnID.NewName;
                        _columnPresenter.ColumnName = "New Name";
                        break;
                }
            }
            return _columnPresenter;
        }

        public override ICellPresenter GetRowHeader(ITextGridView view, int row, CellState cellStatus)
        {
            _rowPresenter.Relocate(-1, row, cellStatus, false);
            // No list item is read on a measurement pass; the header text comes from
            // GetRowHeaderMeasurementText(0) instead.
            if (CellStateHelper.IsMeasurement(_rowPresenter.CellStatus))
            {
                _rowPresenter.RowName = GetRowHeaderMeasurementText(0);
            }
            else if (_dataSource != null && _dataSource.IsIndexInRange(_rowPresenter.Row))
            {
                RenameListView flvThis = _dataSource[_rowPresenter.Row];
                // Row headers carry the file's Index, while cells in the same row carry its ID.
                _rowPresenter.RowID = (ulong)flvThis.CurrentFile.Index;
            }
            return _rowPresenter;
        }

        public override ICellPresenter GetCell(ITextGridView view, int row, int column, CellState cellStatus)
        {
            CellPresenterBase cell;
            // The presenter is chosen from the raw column number; a column outside the enum falls
            // through to the text presenter.
            if (IsImageColumn((ColumnID)column))
            {
                cell = _cellPresenterIcon;
            }
            else
            {
                cell = _cellPresenterText;
            }
            // Row and Column are read back after Relocate, so all later lookups use the
            // presenter's own coordinates.
            cell.Relocate(column, row, cellStatus, false);
            int rowIndex = cell.Row;
            int columnIndex = cell.Column;
            // For a row outside the list, the presenter is relocated but its content fields stay
            // as they were.
            if (_dataSource != null && _dataSource.IsIndexInRange(rowIndex))
            {
                RenameListView flvThis = _dataSource[rowIndex];
                cell.ColumnID = (uint)columnIndex;
                cell.RowID = flvThis.CurrentFile.ID;

                if (IsImageColumn((ColumnID)columnIndex))
                {
                    CellPresenterCellImage cPresenter = (CellPresenterCellImage)cell;
                    switch ((ColumnID)columnIndex)
                    {
                        case ColumnID.State:
                            // The state column receives the status image name string from the
                            // item, not an image.
                            cPresenter.IconImage = flvThis.NewNameStateImageName;
                            break;
                        case ColumnID.CurrentIcon:
                            cPresenter.IconImage = flvThis.CurrentIcon;
                            break;
                        case ColumnID.NewIcon:
                            cPresenter.IconImage = flvThis.NewIcon;
                            break;
                    }
                    // Only ImageSource values are scaled, so the state column's name string leaves
                    // ImageWidth and ImageHeight unchanged.
                    UpdateDimensions(cPresenter);
                }
                else
                {
                    CellPresenterCellText cPresenter = (CellPresenterCellText)cell;
                    switch ((ColumnID)columnIndex)
                    {
                        case ColumnID.CurrentName:
                            cPresenter.CellText = flvThis.CurrentName;
                            break;
                        case ColumnID.NewName:
                            cPresenter.CellText = flvThis.NewName;
                            break;
                    }
                }
            }
            return cell;
        }

        public override void HandleCommand(ITextGridView view, CommandAction commandAction, Cell address, object commandParameter, ref bool handled)
        {
        }

        private bool IsImageColumn(ColumnID columnId)
        {
            // State counts as an image column alongside the two icon columns.
            return columnId == ColumnID.State
                || columnId == ColumnID.CurrentIcon
                || columnId == ColumnID.NewIcon;
        }

        /// <summary>
        /// Scales the image to a height of 16. For example a 32 by 32 image gives a factor of 0.5
        /// and is reported as 16 by 16; a 16 pixel tall image keeps its size.
        /// </summary>
        private void UpdateDimensions(CellPresenterCellImage cellPresenterIcon)
        {
            if (cellPresenterIcon.IconImage is ImageSource image)
            {
                // A factor taken from the height alone keeps the aspect ratio; e.g. a 48 by 24
                // image gives 16/24 and becomes about 32 by 16.
                double dblScaleFactor = 16.0 / image.Height;
                cellPresenterIcon.ImageWidth = (float)(image.Width * dblScaleFactor);
                cellPresenterIcon.ImageHeight = (float)(image.Height * dblScaleFactor);
            }
        }
    }
}
