/*
 * Adapts a document's table view to the text grid control. It reports row and column counts, fills
 * the header and cell presenters, and turns grid interactions into command actions for the
 * presenter. Setting Document binds the grid to the document's view. DataSource then subscribes to
 * column and row change events, which trigger refresh notifications. In-place editing is tracked
 * by a CellEditEffect that exists only between BeginCellEdit and Cancel or Commit, and that shows
 * the text being typed. Commits and column-header clicks are not applied directly; they are sent
 * as CmdActionEditView and CmdActionSortView objects to the presenter.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Auto;
using FileWrangler.WPFGUI.WindowView.TableEditor.Model.Effects;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Model
{
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;

    public class EditTableGridModel : TextGridModelSimple
    {
        private readonly IPresenter _presenter;
        private IDocument? _dataDocument;
        private View? _dataSource = null;
        private CellEditEffect? _cellEditEffect = null;

        public EditTableGridModel(IPresenter presenter)
        {
            _presenter = presenter;
        }

        public IPresenter Presenter => _presenter;

        #region Property

        /// <summary>
        /// Replacing the document first detaches the old view and its event handlers, then binds to
        /// the new document's DataView. The view is read once here, at the time of assignment.
        /// </summary>
        public IDocument? Document
        {
            get => _dataDocument;
            set
            {
                if ( !Object.Equals(_dataDocument, value) )
                {
                    if (_dataDocument != null)
                    {
                        DataSource = null;
                    }

                    _dataDocument = value;

                    if (_dataDocument != null)
                    {
                        DataSource = _dataDocument?.DataView;
                    }
                }
            }
        }

        /// <summary>
        /// Handlers are removed from the old view before attaching to the new one, so a view that
        /// is no longer shown raises no notifications here.
        /// </summary>
        public View? DataSource
        {
            get => _dataSource;
            private set
            {
                if ( !Object.Equals(_dataSource, value) )
                {
                    if (_dataSource != null)
                    {
                        _dataSource.Columns.ColumnChange -= Columns_ColumnChange;
                        _dataSource.Rows.RowChange -= Rows_RowChange;
                        _dataSource.Rows.RowBlockChange -= Rows_RowBlockChange;
                    }

                    _dataSource = value;

                    if (_dataSource != null)
                    {
                        _dataSource.Columns.ColumnChange += Columns_ColumnChange;
                        _dataSource.Rows.RowChange += Rows_RowChange;
                        _dataSource.Rows.RowBlockChange += Rows_RowBlockChange;
                    }
                }
            }
        }

        #endregion //Property

        #region Presenter Event

        /// <summary>
        /// Returns 0 when no view is bound, so the grid shows nothing.
        /// </summary>
        public override int ColumnCount
        {
            get => _dataSource?.Columns.Count ?? 0;
        }

        public override int RowCount
        {
            get => _dataSource?.Rows.Count ?? 0;
        }

        /// <summary>
        /// There is nothing to set here beyond the null check; the grid header keeps its defaults.
        /// </summary>
        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            if (_dataSource == null)
            {
                return;
            }
        }

        /// <summary>
        /// Sets ID, name and alignment for a column header. Non-text columns are right-aligned, and
        /// a sort arrow is shown when the column takes part in the view's sort. Indexes outside the
        /// column range are ignored.
        /// </summary>
        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            if (_dataSource == null)
            {
                return;
            }

            if (_dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                Column col = _dataSource.Columns[presenter.Column];

                presenter.ColumnID = col.ID;
                presenter.ColumnName = col.Name;

                if (col.ColumnType != TextType.Text)
                {
                    presenter.LeftAlign = false;
                }

                // The indexer returns null for columns that are not sorted, so those headers get
                // no image.
                RowSortProperty? sortProp = _dataSource.Rows.Sort[col];

                if (sortProp != null)
                {
                    switch (sortProp.Direction)
                    {
                        case SortDirection.Ascending:
                            presenter.SortImage = "triangle-up-filled-small";
                            break;

                        case SortDirection.Descending:
                            presenter.SortImage = "triangle-down-filled-small";
                            break;

                        default: 
                            break;
                    }
                }
            }
        }

        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            if (_dataSource == null)
            {
                return;
            }

            // During a measurement pass the base implementation sizes the header, and no row
            // lookup is made.
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                base.PresentRowHeader(presenter);
                return;
            }

            Row currentRow;

            if (_dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                currentRow = _dataSource.Rows[presenter.Row];

                presenter.RowID = currentRow.ID;
            }
        }

        /// <summary>
        /// Fills the cell text from the row's value for the column and records both IDs. Non-text
        /// columns are right-aligned to match their headers. Indexes outside either range leave the
        /// presenter untouched.
        /// </summary>
        public override void PresentCell(CellPresenterCellText presenter)
        {
            if (_dataSource == null)
            {
                return;
            }

            int row = presenter.Row;
            int col = presenter.Column;

            Row currentRow;
            Column currentCol;

            if (_dataSource.Rows.IsIndexInRange(presenter.Row) && _dataSource.Columns.IsIndexInRange(col))
            {
                currentRow = _dataSource.Rows[row];
                currentCol = _dataSource.Columns[col];

                presenter.ColumnID = currentCol.ID;
                presenter.RowID = currentRow.ID;

                presenter.CellText = currentRow[currentCol];

                if (currentCol.ColumnType != TextType.Text)
                {
                    presenter.LeftAlign = false;
                }
            }
        }

        #endregion //Presenter Event

        #region Behaviour
        /// <summary>
        /// Returns the starting text for the editor: empty when there is no view or the cell does
        /// not exist. It also installs the edit effect so the selected cells show that text while
        /// editing.
        /// </summary>
        public override string BeginCellEdit(ITextGridView view, int row, int column)
        {
            if (_dataSource == null)
            {
                return string.Empty;
            }

            if ( !_dataSource.ContainsCell(row, column) )
            {
                return string.Empty;
            }

            string strText = _dataSource[row, column];
            // A null cell value is turned into an empty string, so the editor and the effect never
            // receive null.
            strText = string.IsNullOrEmpty(strText) ? string.Empty : strText;

            _cellEditEffect = new CellEditEffect(this);
            CellEffects.Add(_cellEditEffect);
            _cellEditEffect.SelectText = strText;

            return strText;
        }

        /// <summary>
        /// Removing the effect and redrawing everything makes the selected cells show their stored
        /// values again.
        /// </summary>
        public override void CancelCellEdit(ITextGridView view, int row, int column)
        {
            CellEffects.Remove<CellEditEffect>();
            _cellEditEffect = null;
            
            InvalidateAll();
        }

        /// <summary>
        /// The effect is removed before any checks, so an invalid target still ends the preview.
        /// The new value is sent as a command action; the row and column are not part of it.
        /// </summary>
        public override void CommitCellEdit(ITextGridView view, int row, int column, string value)
        {
            CellEffects.Remove<CellEditEffect>();
            _cellEditEffect = null;

            if (_dataSource == null)
            {
                return;
            }

            if ( !_dataSource.ContainsCell(row, column) )
            {
                return;
            }

            CmdActionEditView action = new()
            {
                UpdateValue = value,
            };

            _presenter?.ProcessCommandAction(action, null);
        }

        /// <summary>
        /// Updates the preview on each change in the editor. It is ignored when no edit was started
        /// through BeginCellEdit.
        /// </summary>
        public override void EditingValueChanged(ITextGridView view)
        {
            if (_cellEditEffect == null)
            {
                return;
            }

            _cellEditEffect.SelectText = view.EditingCellValue;
        }

        /// <summary>
        /// A plain action on a column header requests a sort by that column. With the
        /// add-to-selection flag the column is added to the existing sort instead of replacing it.
        /// The command is marked handled only in this case.
        /// </summary>
        public override void HandleCommand(ITextGridView view, CommandAction commandAction, Cell address, object commandParameter, ref bool handled)
        {
            if ( commandAction.HasFlag(CommandAction.Action) && address.IsColumnHead )
            {
                CmdActionSortView action = new()
                {
                    ColumnIndex = address.Column,
                    AddColumn = commandAction.HasFlag(CommandAction.AddToSelection),
                };

                _presenter?.ProcessCommandAction(action, null);

                handled = true;
            }
        }

        #endregion //Behaviour

        #region Events

        /// <summary>
        /// Changes to schema, order, query or visual order change the column layout, so the whole
        /// grid is refreshed. Other change types are ignored.
        /// </summary>
        private void Columns_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs e)
        {
            switch (e.Change)
            {
                case ColumnChangeType.Schema:
                case ColumnChangeType.Movement:
                case ColumnChangeType.Query:
                case ColumnChangeType.VisualOrder:
                    NotifyRefresh();
                    break;
            }
        }

        /// <summary>
        /// Row additions and removals, including node-level ones, change the row count, so the grid
        /// is told to re-read it.
        /// </summary>
        private void Rows_RowChange(IRowCollection sender, RowChangeEventArgs e)
        {
            switch (e.Change)
            {
                case RowChangeType.Added:
                case RowChangeType.AddNode:
                case RowChangeType.Removed:
                case RowChangeType.RemoveNode:
                    NotifyAddedRows();
                    break;
            }
        }

        /// <summary>
        /// Of the block changes, only added nodes change the row count here.
        /// </summary>
        private void Rows_RowBlockChange(IRowCollection sender, RowBlockChangeEventArgs e)
        {
            switch (e.Change)
            {
                case RowBlockChangeType.AddNode:
                    NotifyAddedRows();
                    break;
            }
        }

        #endregion //Events
    }
}
