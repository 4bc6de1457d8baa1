using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Edit;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.EditRow;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.GridView;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Model;
using FileWrangler.WPFGUI.WindowView.TableEditor.Params;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using System;
using System.Windows.Input;

namespace FileWrangler.WPFGUI.WindowView.TableEditor {
    using System.Windows;
    using System.Windows.Threading;

    using Actions.Direct;

    using Actions.Interface;

    using WelmeLio.ApplicationCore.WPF.Helper;
    using WelmeLio.ApplicationCore.WPF.ViewModel;
    using WelmeLio.Core.Architecture.EntityRelationship;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
    using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;

    /// <summary>
    /// Logic and relationship between model and view for editing tables
    /// </summary>
    public class WindowTableEditorModel : BaseWindowViewModel, Actions.Interface.IPresenter {

        /// <summary>
        /// Current parameters
        /// </summary>
        private TableEditorParams _tableEditorParams = null;

        /// <summary>
        /// Initial table being edited
        /// </summary>
        private Table _editTable = null;

        /// <summary>
        /// Document environment for the table
        /// </summary>
        private DataDocument _dataDocument;

        /// <summary>
        /// Action context shared between actions
        /// </summary>
        private ActionContext _actionContext = null;

        /// <summary>
        /// Our grid we use to show the table
        /// </summary>
        private readonly EditTableGridModel _viewGridModel = null;

        /// <summary>
        /// Title of the instance
        /// </summary>
        private string _strInstanceTitle = "Edit Table";

        /// <summary>
        /// The selection of cells
        /// </summary>
        private CellSelection _cellSelection = new CellSelection();

        /// <summary>
        /// Default constructor for the structure
        /// </summary>
        public WindowTableEditorModel() {
            // Wire up the grid
            _viewGridModel = new EditTableGridModel(this);

            // Load the settings
            SettingsLoad();
        }

        #region Destroy This Object

        /// <summary>
        /// Destroys the instance
        /// </summary>
        protected override void DisposeObject() {
            // Clear the binding
            Parameters = null;

            // Call the base
            base.DisposeObject();
        }

        #endregion Destroy This Object

        #region Instance Scoped Identifiers

        /// <summary>
        /// Title of the instance we are looking at
        /// </summary>
        public string InstanceTitle {
            get {
                return _strInstanceTitle;
            }
            set {
                this.SetAndNotify(ref _strInstanceTitle, value, nameof(InstanceTitle));
            }
        }

        #endregion Instance Scoped Identifiers

        #region Loading A Table

        /// <summary>
        /// Gets/sets the parameters
        /// </summary>
        public TableEditorParams Parameters {
            get {
                return _tableEditorParams;
            }
            // Order matters: the grid is detached before the old document is disposed, then the
            // action context is dropped, and only then is a new document built. A null value, or
            // one without a DataSource, leaves the editor with no document, no action context and
            // an empty grid. The after-create step is queued at Render priority, so the title,
            // column sizing and redraw run once the grid has taken the new document, and they run
            // even when nothing was loaded.
            set {
                // Bail out if nothing to do
                if (Equals(_tableEditorParams, value)) {
                    // Assigning the same parameters again keeps the current document, its undo
                    // history and the selection.
                    return;
                }

                // Break off what we had
                _viewGridModel.Document = null;
                // The grid's Document was cleared just above, so the grid no longer holds this
                // document when it is disposed.
                if (_dataDocument != null) {
                    _dataDocument.Dispose();
                    _dataDocument = null;
                }

                // Break off anything we have
                if (_editTable != null) {
                    _editTable = null;
                }

                // Wipe out anything we used
                _actionContext = null;

                // Make the new details we have
                _tableEditorParams = value;

                // Got data to attach to it?
                if (_tableEditorParams?.DataSource != null) {
                    // The table stays referenced so that Document_AfterSave can clear its dirty
                    // flag after a save.
                    _editTable = _tableEditorParams.DataSource;
                    _dataDocument = new DataDocument(_editTable);
                    // Every command's CanExecute and Execute gets this context, so it must belong
                    // to the same document the grid shows.
                    _actionContext = new ActionContext(_dataDocument, this);
                }

                // And attach
                _viewGridModel.Document = _dataDocument;

                // Run after render
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                                                           new Action(_Document_AfterCreate));
            }
        }

        /// <summary>
        /// Number of columns for the table
        /// </summary>
        public int? DocumentColumns {
            get {
                // Null rather than zero when no document is loaded, so a binding can tell "no
                // table" from "empty table".
                return _dataDocument?.DocumentTable?.Columns.Count;
            }
        }

        /// <summary>
        /// Number of rows in the table
        /// </summary>
        public int? DocumentRows {
            get {
                // Null when no document is loaded, the same as DocumentColumns.
                return _dataDocument?.DocumentTable?.Rows.Count;
            }
        }

        /// <summary>
        /// Current description of the selection
        /// </summary>
        public string SelectionDesc {
            get {
                CellSelection insSelect = Selection;
                // Selection is never null in practice, because the setter ignores null and the
                // field starts with an empty selection.
                if (insSelect == null) { return null; }

                return insSelect.MakeDescription();
            }
        }

        /// <summary>
        /// Gets cell count within the selection
        /// </summary>
        public int? SelectedCells {
            get {
                CellSelection insSelect = Selection;
                if (insSelect == null) { return null; }

                // Null only when no selection exists, which the setter never allows.
                return insSelect.CellCount;
            }
        }

        /// <summary>
        /// Table view model
        /// </summary>
        public EditTableGridModel GridView {
            get {
                return _viewGridModel;
            }
        }

        /// <summary>
        /// Gets/sets the current selection
        /// </summary>
        public CellSelection Selection {
            get {
                return _cellSelection;
            }
            set {
                // A null selection is dropped, not stored, so readers can rely on a non-null
                // value.
                if (value == null) { return; }

                //Checking the selection
                value = value.CheckSelection(_dataDocument?.DataView);

                // The description and cell count come from the selection, so they are only raised
                // when the selection really changed.
                if (SetAndNotify(ref _cellSelection, value, nameof(Selection))) {
                    RaisePropertyChanged(nameof(SelectionDesc));
                    RaisePropertyChanged(nameof(SelectedCells));
                }
            }
        }

        /// <summary>
        /// Gets visible range of the control
        /// </summary>
        public CellRect VisibleRange {
            get {
                return _visibleRange;
            }
            set {
                // The grid reports this range. Nothing in this class reads it.
                SetAndNotify(ref _visibleRange, value, nameof(VisibleRange));
            }
        }
        private CellRect _visibleRange;

        #endregion Loading A Table

        #region Support For Back End Actions By Confirmation

        /// <summary>
        /// Perform direct ok processing
        /// </summary>
        /// <param name="parameter">Parameter to check</param>
        /// <returns>true if to close window</returns>
        public bool? CompleteOperation(string parameter) {
            // Return to override window closing
            if (parameter == "save") {
                // Ask to save if asked
                Document_Save();
                // The window closes after a "save" request without checking what Document_Save
                // returned.
                return true;
            }

            // Treat as cancel or unknown
            return false;
        }

        /// <summary>
        /// Can we accept the action at this moment
        /// </summary>
        /// <param name="parameter">Parameter to check</param>
        /// <returns>true if possible</returns>
        public bool CanCompleteOperation(string parameter) {
            // Check save availability
            if (parameter == "save") {
                // Saving is offered only when the document differs from its last saved state. Any
                // other parameter is always allowed.
                return Document_HasChanged();
            }

            // Else accept
            return true;
        }

        /// <summary>
        /// Confirms the window being closed
        /// </summary>
        /// <returns></returns>
        public bool ConfirmClose() {
            // Check if we need to ask
            if (Document_CloseSilently()) {
                // A silent close saves without asking and then closes, whatever the save returned.
                Document_Save();
                return true;
            }

            // Ask if want to save
            if (Document_ConfirmClose()) {
                // True when nothing changed, when the user saved with success, or when the user
                // declined to save without cancelling.
                return true;
            }

            // Nope, not closing
            return false;
        }

        #endregion Support For Back End Actions By Confirmation

        #region Actuation Support For InstanceModel

        /// <summary>
        /// Set width of the column to fit
        /// </summary>
        /// <param name="allColumns">True to process all columns, false for just selected</param>
        public void AutoSizeAll(bool allColumns) {
            // Push to all column sizes
            _viewGridModel.AutoSizeColumns(allColumns);
        }

        /// <summary>
        /// Redraws all the rows/columns
        /// </summary>
        public void RedrawAll() {
            // Redraw everything
            _viewGridModel.InvalidateAll();
        }

        /// <summary>
        /// Changes the zoom level
        /// </summary>
        /// <param name="newFontSize">New font size to zoom to</param>
        public void SetFontSize(double newFontSize) {
            // Process font change
            _viewGridModel.SetFontSize(newFontSize);
        }

        /// <summary>
        /// Gets the zoom level
        /// </summary>
        /// <returns></returns>
        public double GetFontSize() {
            // Read font size
            return _viewGridModel.GetFontSize();
        }

        #endregion Actuation Support For InstanceModel

        #region Actuation Support For Selection

        /// <summary>
        /// Select all the cells
        /// </summary>
        /// <param name="select">true for all, false for none</param>
        public void SelectAll(bool select) {
            // Selection all cells
            Selection = CellSelection.AllRange(select);
        }

        /// <summary>
        /// Selects the columns
        /// </summary>
        /// <param name="column">Column to select start from</param>
        /// <param name="count">Number of columns to select</param>
        public void SelectColumns(int column, int count) {
            // Selection all cells
            Selection = CellSelection.ColumnRange(column, count);
        }

        /// <summary>
        /// Selects the rows
        /// </summary>
        /// <param name="row">Row to select start from</param>
        /// <param name="count">Number of rows to select</param>
        public void SelectRows(int row, int count) {
            // Selection all cells
            Selection = CellSelection.RowRange(row, count);
        }

        /// <summary>
        /// Selects the cells
        /// </summary>
        /// <param name="cellRect">Rectangle to select start from</param>
        public void SelectCells(CellRect cellRect) {
            // Selection all cells
            Selection = CellSelection.CellRange(cellRect);
        }

        #endregion Actuation Support For Selection

        #region Actuation Support For GoTo

        /// <summary>
        /// Selects the column onto view
        /// </summary>
        /// <param name="column">column to goto</param>
        public void GotoColumn(int column) {
            // Push
            _viewGridModel.ScrollModelIntoView(Cell.ColumnCell(column));
        }

        /// <summary>
        /// Selects the row onto view
        /// </summary>
        /// <param name="row">row to goto</param>
        public void GotoRow(int row) {
            // Push
            _viewGridModel.ScrollModelIntoView(Cell.RowCell(row));
        }

        /// <summary>
        /// Selects the new cell onto view
        /// </summary>
        /// <param name="cell">Cell to move onto view</param>
        public void GotoCell(Cell cell) {
            // Push
            _viewGridModel.ScrollModelIntoView(cell);
        }

        #endregion Actuation Support For GoTo

        #region Command Supporting Document

        /// <summary>
        /// Rails the document saving command
        /// </summary>
        private RelayCommand _relayCmdDocumentSave = null;

        /// <summary>
        /// Gets the command for the document saving command
        /// </summary>
        public RelayCommand CommandDocumentSave {
            get {
                // Built once and then reused, so bindings and CanExecute requery always see the
                // same command instance. Every command below follows the same pattern.
                return _relayCmdDocumentSave
                       ?? (_relayCmdDocumentSave = new RelayCommand(ActionDocumentSave, ActionCanDocumentSave));
            }
        }

        /// <summary>
        /// Saves the document on demand
        /// </summary>
        /// <param name="objParams">Command parameters</param>
        private void ActionDocumentSave(object objParams) {
            // The dirty flag and title are reset only when the save function reported success, so
            // a failed save keeps the change marker.
            if (Document_Save()) {
                Document_AfterSave();
            }
        }

        /// <summary>
        /// Determines if the demand to save the document is possible
        /// </summary>
        /// <param name="objParams">Parameters provided</param>
        /// <returns>true if to process</returns>
        private bool ActionCanDocumentSave(object objParams) {
            // No data source
            if (_tableEditorParams?.SaveFunction == null) { return false; }

            // Can we save it
            return Document_HasChanged();
        }

        #endregion Command Supporting Document

        #region Command Supporting EDIT

        /// <summary>
        /// Rails the cut command
        /// </summary>
        private RelayCommand _relayCmdMapAuto = null;

        /// <summary>
        /// Gets the command for the cutting command
        /// </summary>
        public RelayCommand CommandCut {
            get {
                return _relayCmdMapAuto
                       ?? (_relayCmdMapAuto = new RelayCommand(ActionCut, ActionCanCut));
            }
        }

        /// <summary>
        /// Performs the cut command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionCut(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionCutView() { DefaultFormat = _tableEditorParams.Configuration },
                                 objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanCut(object objParam) {
            // The static CanExecute gets the current context, which is null while no table is
            // loaded.
            return CmdActionCutView.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the copy command
        /// </summary>
        private RelayCommand _relayCmdMapClear = null;

        /// <summary>
        /// Gets the command for the copy command
        /// </summary>
        public RelayCommand CommandCopy {
            get {
                return _relayCmdMapClear
                       ?? (_relayCmdMapClear = new RelayCommand(ActionCopy, ActionCanCopy));
            }
        }

        /// <summary>
        /// Performs the copy command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionCopy(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionCopyView() {
                DefaultFormat = _tableEditorParams.Configuration
            }, objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanCopy(object objParam) {
            // Copy is checked the same way as cut; the default format comes from the parameters'
            // Configuration.
            return CmdActionCopyView.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the paste command
        /// </summary>
        private RelayCommand _relayCmdMapAllNew = null;

        /// <summary>
        /// Gets the command for the paste  command
        /// </summary>
        public RelayCommand CommandPaste {
            get {
                return _relayCmdMapAllNew
                       ?? (_relayCmdMapAllNew = new RelayCommand(ActionPaste, ActionCanPaste));
            }
        }

        /// <summary>
        /// Performs the paste command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionPaste(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionPasteView(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanPaste(object objParam) {
            return CmdActionPasteView.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the delete command
        /// </summary>
        private RelayCommand _relayCmdDelete = null;

        /// <summary>
        /// Gets the command for the delete command
        /// </summary>
        public RelayCommand CommandDelete {
            get {
                return _relayCmdDelete
                       ?? (_relayCmdDelete = new RelayCommand(ActionDelete, ActionCanDelete));
            }
        }

        /// <summary>
        /// Performs the delete command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionDelete(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionDeleteView(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanDelete(object objParam) {
            return CmdActionDeleteView.CanExecute(_actionContext, objParam);
        }

        #endregion Command Supporting EDIT

        #region Command Supporting EDIT ROWS

        /// <summary>
        /// Rails the add new empty row command
        /// </summary>
        private RelayCommand _relayCmdRowsAdd = null;

        /// <summary>
        /// Gets the command for the adding new empty row command
        /// </summary>
        public RelayCommand CommandRowsAdd {
            get {
                return _relayCmdRowsAdd
                       ?? (_relayCmdRowsAdd = new RelayCommand(ActionRowsAdd, ActionCanRowsAdd));
            }
        }

        /// <summary>
        /// Performs the add new empty command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionRowsAdd(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionRowAdd(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanRowsAdd(object objParam) {
            // Adding a row is gated only by the action's own check on the context.
            return CmdActionRowAdd.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the add duplicate row command
        /// </summary>
        private RelayCommand _relayCmdRowsDuplicate = null;

        /// <summary>
        /// Gets the command for the adding duplicate row command
        /// </summary>
        public ICommand CommandRowsDuplicate {
            get {
                return _relayCmdRowsDuplicate
                       ?? (_relayCmdRowsDuplicate = new RelayCommand(ActionRowsDuplicate, ActionCanRowsDuplicate));
            }
        }

        /// <summary>
        /// Performs the add duplicate command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionRowsDuplicate(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionRowAdd() { Copy = true }, objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanRowsDuplicate(object objParam) {
            // A duplicate is a row add with Copy set, so it uses the same CanExecute as an empty
            // row add.
            return CmdActionRowAdd.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the delete row command
        /// </summary>
        private RelayCommand _relayCmdRowsDelete = null;

        /// <summary>
        /// Gets the command for the deleting row command
        /// </summary>
        public ICommand CommandRowsDelete {
            get {
                return _relayCmdRowsDelete
                       ?? (_relayCmdRowsDelete = new RelayCommand(ActionRowsDelete, ActionCanRowsDelete));
            }
        }

        /// <summary>
        /// Performs the delete row command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionRowsDelete(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionRowsDelete(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanRowsDelete(object objParam) {
            // Row deletion is decided by the action against the current context.
            return CmdActionRowsDelete.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the sorting row command
        /// </summary>
        private RelayCommand _relayCmdRowsSort = null;

        /// <summary>
        /// Gets the command for the sorting row command
        /// </summary>
        public ICommand CommandRowsSort {
            get {
                return _relayCmdRowsSort
                       ?? (_relayCmdRowsSort = new RelayCommand(ActionRowsSort, ActionCanRowsSort));
            }
        }

        /// <summary>
        /// Performs the sorting row command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionRowsSort(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionRowsSort(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanRowsSort(object objParam) {
            // Sorting is gated by the action's own check on the context.
            return CmdActionRowsSort.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the delete empty row command
        /// </summary>
        private RelayCommand _relayCmdRowsDeleteEmpty = null;

        /// <summary>
        /// Gets the command for the deleting empty row command
        /// </summary>
        public ICommand CommandRowsDeleteEmpty {
            get {
                return _relayCmdRowsDeleteEmpty
                       ?? (_relayCmdRowsDeleteEmpty = new RelayCommand(ActionRowsDeleteEmpty, ActionCanRowsDeleteEmpty));
            }
        }

        /// <summary>
        /// Performs the delete empty row command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionRowsDeleteEmpty(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionRowsDeleteEmpty(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanRowsDeleteEmpty(object objParam) {
            // Removing empty rows is gated by the action's own check.
            return CmdActionRowsDeleteEmpty.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the delete duplicate command
        /// </summary>
        private RelayCommand _relayCmdRowsDeleteDuplicate = null;

        /// <summary>
        /// Gets the command for the delete duplicate row command
        /// </summary>
        public ICommand CommandRowsDeleteDuplicate {
            get {
                return _relayCmdRowsDeleteDuplicate
                       ?? (_relayCmdRowsDeleteDuplicate = new RelayCommand(ActionRowsDeleteDuplicate, ActionCanRowsDeleteDuplicate));
            }
        }

        /// <summary>
        /// Performs the delete duplicate row command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionRowsDeleteDuplicate(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionRowsDeleteDuplicate(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanRowsDeleteDuplicate(object objParam) {
            // Removing duplicate rows is gated by the action's own check.
            return CmdActionRowsDeleteDuplicate.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the delete all rows command
        /// </summary>
        private RelayCommand _relayCmdRowsDeleteAll = null;

        /// <summary>
        /// Gets the command for the delete all rows command
        /// </summary>
        public ICommand CommandRowsDeleteAll {
            get {
                return _relayCmdRowsDeleteAll
                       ?? (_relayCmdRowsDeleteAll = new RelayCommand(ActionRowsDeleteAll, ActionCanRowsDeleteAll));
            }
        }

        /// <summary>
        /// Performs the delete all rows command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionRowsDeleteAll(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionRowsDeleteAll(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanRowsDeleteAll(object objParam) {
            // Deleting all rows is gated by the action's own check.
            return CmdActionRowsDeleteAll.CanExecute(_actionContext, objParam);
        }

        #endregion Command Supporting EDIT ROWS

        #region Command Supporting Explorer Grid

        /// <summary>
        /// Rails the auto size column width command
        /// </summary>
        private RelayCommand _relayCmdAutoSizeColumnWidth = null;

        /// <summary>
        /// Gets the command for the asto size command for columns
        /// </summary>
        public ICommand CommandAutoSizeColumnWidth {
            get {
                return _relayCmdAutoSizeColumnWidth
                       ?? (_relayCmdAutoSizeColumnWidth = new RelayCommand(ActionAutoSizeColumnWidth,
                                                                           ActionCanAutoSizeColumnWidth));
            }
        }

        /// <summary>
        /// Performs the autosize command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionAutoSizeColumnWidth(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionAutoSizeColumnWidth(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanAutoSizeColumnWidth(object objParam) {
            // Column sizing is gated by the action's own check on the context.
            return CmdActionAutoSizeColumnWidth.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the zoom command
        /// </summary>
        private RelayCommand _relayCmdZoom = null;

        /// <summary>
        /// Gets the command for the zoom command
        /// </summary>
        public ICommand CommandZoom {
            get {
                return _relayCmdZoom
                       ?? (_relayCmdZoom = new RelayCommand(ActionZoom, ActionCanZoom));
            }
        }

        /// <summary>
        /// Performs the zoom command action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionZoom(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionZoom(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanZoom(object objParam) {
            // Zoom is gated by the action's own check on the context.
            return CmdActionZoom.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the select command
        /// </summary>
        private RelayCommand _relayCmdSelect = null;

        /// <summary>
        /// Gets the command for the select
        /// </summary>
        public ICommand CommandSelect {
            get {
                return _relayCmdSelect
                       ?? (_relayCmdSelect = new RelayCommand(ActionSelect, ActionCanSelect));
            }
        }

        /// <summary>
        /// Performs the select action
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionSelect(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionSelect(), objParam);
        }

        /// <summary>
        /// Determines if the command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanSelect(object objParam) {
            // Selection is gated by the action's own check on the context.
            return CmdActionSelect.CanExecute(_actionContext, objParam);
        }

        #endregion Command Supporting Explorer Grid

        #region Command Supporting UNDO

        /// <summary>
        /// Rails the undo data command
        /// </summary>
        private RelayCommand _relayCmdUndo = null;

        /// <summary>
        /// Gets the command for the Undo Data command
        /// </summary>
        public ICommand CommandUndo {
            get {
                return _relayCmdUndo
                       ?? (_relayCmdUndo = new RelayCommand(ActionUndo, ActionCanUndo));
            }
        }

        /// <summary>
        /// Performs the action for the undo data command
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionUndo(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionUndo(_actionContext), objParam);
        }

        /// <summary>
        /// Determines if the Undo Data command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanUndo(object objParam) {
            // Undo and redo actions take the context when built, unlike the other actions, and
            // read the undo stack through it.
            return CmdActionUndo.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Rails the redo data command
        /// </summary>
        private RelayCommand _relayCmdRedo = null;

        /// <summary>
        /// Gets the command for the Redo Data command
        /// </summary>
        public ICommand CommandRedo {
            get {
                return _relayCmdRedo
                    ?? (_relayCmdRedo = new RelayCommand(ActionRedo, ActionCanRedo));
            }
        }

        /// <summary>
        /// Performs the action for the redo data command
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionRedo(object objParam) {
            // Process the command
            ProcessCommandAction(new CmdActionRedo(_actionContext), objParam);
        }

        /// <summary>
        /// Determines if the redo data command *can* execute
        /// </summary>
        /// <param name="objParam"></param>
        /// <returns></returns>
        private bool ActionCanRedo(object objParam) {
            // Redo is available only when the action's own check finds something on the context to
            // redo.
            return CmdActionRedo.CanExecute(_actionContext, objParam);
        }

        #endregion Command Supporting UNDO

        #region Command Processor

        /// <summary>
        /// Processes an action command
        /// </summary>
        /// <param name="commandAction">Command action to process</param>
        /// <param name="objParam">parameter given to the action</param>
        public void ProcessCommandAction(ICommandAction commandAction, object objParam) {
            // Datasheet structure change processing
            if (commandAction.StructureChange) {
                // Grid notifications are held during structural changes, so the grid is not
                // refreshed row by row while rows or columns are added or removed. ReleaseNotify
                // later ends the hold.
                _viewGridModel.HoldNotify();
            }

            // Perform the operation
            try {
                // Show we are busy
                Mouse.OverrideCursor = Cursors.Wait;

                // Perform the command action
                ActionCapture insCapture = commandAction.Execute(_actionContext, objParam);

                // Push the action change
                if ((insCapture != null) && insCapture.HasChanges()) {
                    // Only captures that really changed something go on the undo stack, so a
                    // command that did nothing leaves no empty undo step.
                    _dataDocument.UndoBroker.UndoStack.Push(insCapture);
                }
            } finally {
                // Wipe out the cursor
                Mouse.OverrideCursor = null;
            }

            // Did we *not* turn on holding/releasing of the notification?
            if (_viewGridModel.ReleaseNotify() == false) {
                // ReleaseNotify returning false means no hold was active, so the grid has not been
                // refreshed yet and is redrawn in full here.
                _viewGridModel.InvalidateAll();
            }

            // Structural change
            if (commandAction.StructureChange) {
                // Columns are sized after notifications are released, so the sizing measures the
                // new structure.
                _viewGridModel.AutoSizeColumns(false);
            }

            // Update the clipboard
            if (commandAction.RefreshClipboard) {
                // Some actions change what the clipboard holds, so its state is checked again for
                // paste availability.
                Macro.ClipboardManager.CheckClipboardData();
            }

            // Raise the event for the active cell change
            RaisePropertyChanged(nameof(DocumentRows));
            // Row and column counts are raised after every command, because any command may change
            // them.
            RaisePropertyChanged(nameof(DocumentColumns));

            // Update the title
            Application_UpdateTitle();
        }

        #endregion Command Processor

        #region Working with the data document

        /// <summary>
        /// Initial actions after the document has been created
        /// </summary>
        private void _Document_AfterCreate() {
            // Push the window title around
            Application_UpdateTitle();

            // Resize the columns initially
            _viewGridModel?.AutoSizeColumns(false);

            // And make redraw
            _viewGridModel?.InvalidateAll();
        }

        /// <summary>
        /// Update the window title
        /// </summary>
        private void Application_UpdateTitle() {
            // Give the default table name
            string strTitle = _tableEditorParams?.TableName;
            // A missing or empty table name falls back to a fixed name, so the title is never
            // blank.
            if (string.IsNullOrEmpty(strTitle)) {
                strTitle = "Data Table";
            }

            // Back to the manufactured title
            InstanceTitle = TitleHelper.MakeFileTitle("Tabular Studio",
                                                      strTitle,
                                                      Document_HasChanged());
        }

        /// <summary>
        /// Closing the window
        /// </summary>
        /// <returns>true to close, false to ignore close</returns>
        private bool Document_CloseSilently() {
            // Skip/fail if nothing to close
            if (_tableEditorParams == null) {
                // With no parameters there is nothing to save silently, so the close goes on to
                // the confirmation path.
                return false;
            }

            // We save when we are silently closing out
            return _tableEditorParams.SilentClose;
        }

        /// <summary>
        /// Closing the window
        /// </summary>
        /// <returns>true to close, false to ignore close</returns>
        private bool Document_ConfirmClose() {
            // Starts as true, so an unchanged document closes without a prompt.
            bool boolReturn = true;

            // Confirm closing if changed
            if (Document_HasChanged()) {
                // Check if we want to save the changes
                var message = new MsgActionConfirmSingle() {
                    Name = "Confirm Close",
                    Message = "The table has changed. Would you like to save it?",
                    ShowCancel = true
                };

                // Pop the message
                ApplicationInstance.Current.Mediator.SendOne(this, message);

                // Did we chose to?
                if (message.Proceed) {
                    // Save the document
                    boolReturn = Document_Save();
                } else {
                    // If not then just close or not close based on the cancel
                    boolReturn = !message.Cancelled;
                }
            }

            // Return whether we want to close or not
            return boolReturn;
        }

        /// <summary>
        /// Attempts to save the document to store
        /// </summary>
        /// <returns>true if could save</returns>
        private bool Document_Save() {
            // Not possible?
            if (_tableEditorParams?.SaveFunction == null) {
                // Without a save function nothing can be written. Callers treat false as "not
                // saved".
                return false;
            }

            // Check there is something to save
            if (_dataDocument == null) { return false; }

            // Attempt to save the data
            if (_tableEditorParams.SaveTable(_viewGridModel.DataSource)) {
                // The saved content is the grid's DataSource, and the document is marked saved
                // only after the function reports success, so HasChanged stays true after a
                // failure.
                _dataDocument.SaveComplete();
                return true;
            }

            // Didn't work
            return false;
        }

        /// <summary>
        /// Determines if the datasheet has changed since loaded
        /// </summary>
        /// <returns>true if it has changed from the start</returns>
        private bool Document_HasChanged() {
            // Check not loaded
            if (_dataDocument == null) { return false; }

            // Check for remote changes (true if we have changes)
            return _dataDocument.HasChanged();
        }

        /// <summary>
        /// Events after the document has been saved
        /// </summary>
        private void Document_AfterSave() {
            // Mark the table as no longer dirty
            _editTable.ResetDirty();

            // Changes the window title
            Application_UpdateTitle();
        }

        #endregion Working with the data document

        #region Working with Application Parameters

        /// <summary>
        /// Gets return parameters
        /// </summary>
        private void UpdateReturnParams() {
        }

        /// <summary>
        /// Load the program settings
        /// </summary>
        private void SettingsLoad() {
        }

        /// <summary>
        /// Save the program settings
        /// </summary>
        private void SettingsSave() {
        }

        #endregion Working with Application Parameters
    }
}
