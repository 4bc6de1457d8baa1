using FileWrangler.Engine.Constant;
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Constants;
using FileWrangler.WPFGUI.Services;
using FileWrangler.WPFGUI.Visuals;
using FileWrangler.WPFGUI.WindowView.Main.Constant;
using FileWrangler.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.TextGrid;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.TextGrid;
using System;
using System.Globalization;
using System.Windows.Media;

namespace FileWrangler.WPFGUI.WindowView.Main.Model
{

	/// <summary>
	/// Grid model fed from <see cref="FileListViewCollection"/>.
	/// </summary>
	public class FileListGridModel
		: TextGridModelBase
	{

		/// <summary>
		/// Colours kept beside the grid's scheme; only TextColorLong is read here, for new names
		/// that are too long.
		/// </summary>
		private readonly GridSchemeExtras _gridSchemeExtras;

		private readonly IDocumentContainer _presenter;

		private FileListViewCollection _dataSource;

		private enum ColumnID
		{
			/// <summary>
			/// Mark status image.
			/// </summary>
			Mark = 0,

			/// <summary>
			/// Prospective rename result status.
			/// </summary>
			State = 1,

			/// <summary>
			/// Current item icon.
			/// </summary>
			CurrentIcon = 2,

			/// <summary>
			/// Current item name.
			/// </summary>
			CurrentName = 3,

			/// <summary>
			/// New item icon.
			/// </summary>
			NewIcon = 4,

			/// <summary>
			/// New item name.
			/// </summary>
			NewName = 5,

			/// <summary>
			/// Item size.
			/// </summary>
			Size = 6,

			/// <summary>
			/// Item last modified time.
			/// </summary>
			LastModified = 7,
			/// <summary>
			/// Item path.
			/// </summary>
			Path = 8,

			/// <summary>
			/// Item hierarchy depth.
			/// </summary>
			Depth = 9,

			/// <summary>
			/// Column count.
			/// </summary>
			Count = 10

		}

		/// <summary>
		/// One presenter instance per kind is reused for every cell, so each call relocates it and
		/// then overwrites its fields; a returned presenter is valid only until the next call for
		/// the same kind.
		/// </summary>
		private readonly CellPresenterGridHeader _gridPresenter = new();

		private readonly CellPresenterColumnHeader _columnPresenter = new();

		private readonly CellPresenterRowHeader _rowPresenter = new();

		private readonly CellPresenterCellText _cellPresenterText = new();
		private readonly CellPresenterCellImage _cellPresenterIcon = new();

		/// <summary>
		/// Creates a new grid model instance by specifying the main window reference.
		/// </summary>
		/// <param name="presenter">Main window reference.</param>
		public FileListGridModel(IDocumentContainer presenter)
		{
			_presenter = presenter;
			// Uses the extras of the app's visual service when it is a
			// FileWranglerAppVisualService, and otherwise builds a default scheme so the field is
			// never null.
			_gridSchemeExtras = (WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance
					.Current.Services.Locate<IAppVisualService>() as FileWranglerAppVisualService)
				?.SchemeExtras ?? GridSchemeExtras.CreateSchema();
		}

		/// <summary>
		/// Main window reference.
		/// </summary>
		public IDocumentContainer Presenter
		{
			get
			{
				return _presenter;
			}
		}

		/// <summary>
		/// Current file list data source.
		/// </summary>
		public FileListViewCollection DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				// Assigning a new source does not invalidate the grid here; the caller has to
				// trigger a redraw.
				if (!Equals(_dataSource, value))
				{
					_dataSource = value;
				}
			}
		}

		/// <summary>
		/// Column count.
		/// </summary>
		public override int ColumnCount
		{
			get
			{
				// With no data source the grid reports zero columns and zero rows, so no cell
				// getters are asked for content.
				if (_dataSource != null)
				{
					return (int)ColumnID.Count;
				}
				return 0;
			}
		}

		/// <summary>
		/// Row count.
		/// </summary>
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

		/// <summary>
		/// Get the top left grid header cell presenter as the model source 
		/// decides. 
		/// </summary>
		/// <remarks>
		/// Note: the source can return different cell presenters at runtime 
		/// depending on the address of the cell for which the presenter is 
		/// needed. 
		/// </remarks>
		/// <param name="view">The view for which the cell content is wanted - 
		/// all active <see cref="ITextGridView"/> implementations will provide 
		/// useful contextual input.</param>
		/// <param name="cellStatus">Cell For which the cell presenter is wanted.</param>
		/// <returns>
		/// Implementor of interface <see cref="ICellPresenter"/>.
		/// </returns>
		public override ICellPresenter GetGridHeader(ITextGridView view, CellState cellStatus)
		{
			// The corner header has no row or column, hence -1 for both, and is marked handled so
			// the grid does not act on it.
			_gridPresenter.Relocate(-1, -1, cellStatus, handled: true);
			return _gridPresenter;
		}

		/// <summary>
		/// Get a column header cell's display presenter.
		/// </summary>
		/// <remarks>
		/// Note: the source can return different cell presenters at runtime 
		/// depending on the address of the cell for which the presenter is 
		/// needed. 
		/// </remarks>
		/// <param name="view">The view for which the cell content is wanted - 
		/// all active <see cref="ITextGridView"/> implementations will provide 
		/// useful contextual input.</param>
		/// <param name="column">Column index needed.</param>
		/// <param name="cellStatus">Cell For which the cell presenter is wanted.</param>
		/// <returns>
		/// Implementor of interface <see cref="ICellPresenter"/>.
		/// </returns>
		public override ICellPresenter GetColumnHeader(
			ITextGridView view,
			int column,
			CellState cellStatus)
		{
			// Column -1 marks this as a header row address.
			_columnPresenter.Relocate(column, -1, cellStatus);

			if (_dataSource != null)
			{
				switch((ColumnID)_columnPresenter.Column)
				{
					case ColumnID.Mark:
						_columnPresenter.ColumnID = (uint)ColumnID.Mark;
						_columnPresenter.ColumnName = "Mark";
						break;
					case ColumnID.State:
						_columnPresenter.ColumnID = (uint)ColumnID.State;
						_columnPresenter.ColumnName = "State";
						break;
					case ColumnID.CurrentIcon:
						_columnPresenter.ColumnID = (uint)ColumnID.CurrentIcon;
						// The icon columns get an empty caption because they only sit next to the
						// name column they illustrate.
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
					case ColumnID.Size:
						_columnPresenter.ColumnID = (uint)ColumnID.Size;
						_columnPresenter.ColumnName = "Size";
						break;
					case ColumnID.LastModified:
						_columnPresenter.ColumnID = (uint)ColumnID.LastModified;
						_columnPresenter.ColumnName = "Last Modified";
						break;
					case ColumnID.Path:
						_columnPresenter.ColumnID = (uint)ColumnID.Path;
						_columnPresenter.ColumnName = "Path";
						break;
					case ColumnID.Depth:
						_columnPresenter.ColumnID = (uint)ColumnID.Depth;
						_columnPresenter.ColumnName = "Depth";
						break;
				}

				// Columns with no sort property, such as State and the icons, pass an empty name;
				// the sort image is only set when the presenter reports a direction for that name.
				bool? sortDirection = _presenter.Grid_GetSortDirection(
					GetColumnSortProperty((ColumnID)column));

				if (sortDirection != null)
				{
					// true gives the up arrow, false the down arrow.
					_columnPresenter.SortImage = sortDirection.Value 
						? "angle-up-small"
						: "angle-down-small";
				}
			}
			return _columnPresenter;
		}

		/// <summary>
		/// Get a row header cell's display presenter as
		/// the model source decides. 
		/// </summary>
		/// <remarks>
		/// Note: the source can return different cell presenters at runtime 
		/// depending on the address of the cell for which the presenter is 
		/// needed. 
		/// </remarks>
		/// <param name="view">The view for which the cell content is wanted - 
		/// all active <see cref="ITextGridView"/> implementations will provide 
		/// useful contextual input.</param>
		/// <param name="row">The row index.</param>
		/// <param name="cellStatus">Cell For which the cell presenter is wanted.</param>
		/// <returns>
		/// Implementor of interface <see cref="ICellPresenter"/>.
		/// </returns>
		public override ICellPresenter GetRowHeader(
			ITextGridView view,
			int row,
			CellState cellStatus)
		{
			_rowPresenter.Relocate(-1, row, cellStatus);
			// During measurement the row header is sized from sample text rather than from a real
			// row.
			if (_rowPresenter.CellStatus.IsMeasurement())
			{
				_rowPresenter.RowName = GetRowHeaderMeasurementText(0);
			} 
			else if (_dataSource != null && _dataSource.IsIndexInRange(_rowPresenter.Row))
			{
				FileListView flv = _dataSource[_rowPresenter.Row];
				// The row header shows the file's own Index, not the grid row, so the number stays
				// with the file after sorting.
				_rowPresenter.RowID = (ulong)flv.CurrentFile.Index;
			}

			return _rowPresenter;
		}

		/// <summary>
		/// Get a grid cell's display presenter as the model source decides. 
		/// </summary>
		/// <remarks>
		/// Note: the source can return different cell presenters at runtime 
		/// depending on the address of the cell for which the presenter is 
		/// needed. 
		/// </remarks>
		/// <param name="view">The view for which the cell presenter is wanted - 
		/// all active <see cref="ITextGridView"/> implementations will provide 
		/// useful contextual input.</param>
		/// <param name="row">The cell row index.</param>
		/// <param name="column">The cell column index.</param>
		/// <param name="cellStatus">Cell For which the cell presenter is wanted.</param>
		/// <returns>
		/// Implementor of interface <see cref="ICellPresenter"/>.
		/// </returns>
		public override ICellPresenter GetCell(
			ITextGridView view,
			int row,
			int column,
			CellState cellStatus)
		{
			CellPresenterBase presenter;

			// Mark, State and both icon columns use the image presenter; the casts below depend on
			// IsImageColumn picking the same presenter.
			if (IsImageColumn((ColumnID)column))
			{
				presenter = _cellPresenterIcon;
			}
			else
			{
				presenter = _cellPresenterText;
			}
			presenter.Relocate(column, row, cellStatus);
			int rowIndex = presenter.Row;
			int columnIndex = presenter.Column;
			// Rows out of range, including any row while there is no source, come back relocated
			// but with no content filled in.
			if (_dataSource != null && _dataSource.IsIndexInRange(rowIndex))
			{
				FileListView flv = _dataSource[rowIndex];
				presenter.ColumnID = (uint)columnIndex;
				presenter.RowID = flv.CurrentFile.ID;
				if (IsImageColumn((ColumnID)columnIndex))
				{
					CellPresenterCellImage cpicon
						= (CellPresenterCellImage)presenter;
					switch ((ColumnID)columnIndex)
					{
						case ColumnID.Mark:
							cpicon.IconImage = flv.MarkedImageName;
							// The mark cell carries its row's view as click parameter for the mark
							// toggle.
							cpicon.ClickParameter = flv;
							break;
						case ColumnID.State:
							cpicon.IconImage = flv.NewNameStateImageName;
							break;
						case ColumnID.CurrentIcon:
							cpicon.IconImage = flv.CurrentIcon;
							break;
						case ColumnID.NewIcon:
							cpicon.IconImage = flv.NewIcon;
							break;
					}
					// Runs after every icon case so the image size always matches the image just
					// set.
					UpdateDimensions(cpicon);
				} 
				else
				{
					CellPresenterCellText cptext
						= (CellPresenterCellText)presenter;
					switch ((ColumnID)columnIndex)
					{
						case ColumnID.CurrentName:
							cptext.CellText = flv.CurrentName;
							break;
						case ColumnID.NewName:
							cptext.CellText = flv.NewName;
							// Names longer than 260 characters, the classic Windows MAX_PATH
							// limit, are coloured so they stand out.
							if (flv.CurrentFile.NewNameLength > GlobalConstants.MAX_PATH)
							{
								cptext.TextColor = _gridSchemeExtras.TextColorLong;
							}
							break;
						case ColumnID.Size:
							// Size is nullable; a null size gives an empty cell.
							cptext.CellText = flv.Size.ToString();
							// Numeric and date columns are right aligned.
							cptext.LeftAlign = false;
							break;
						case ColumnID.LastModified:
							cptext.CellText = flv.LastModified.ToString(CultureInfo.CurrentCulture);
							cptext.LeftAlign = false;
							break;
						case ColumnID.Path:
							cptext.CellText = flv.CurrentPath;
							break;
						case ColumnID.Depth:
							cptext.CellText = flv.Depth.ToString();
							cptext.LeftAlign = false;
							break;

					}
				}
			} 

			return presenter;
		}

		//
		// Grid editing
		//

		/// <summary>
		/// Begin editing the provided cell and return representation of its 
		/// existing contents for use as editing control value, or return empty 
		/// string to cancel edit.
		/// </summary>
		/// <param name="view">The view in which the cell is to be edited - 
		/// all active <see cref="ITextGridView"/> implementations will provide 
		/// useful contextual input.</param>
		/// <param name="row">The zero-based index of the row in which the cell 
		/// is located.</param>
		/// <param name="column">The zero-based index of the column in which the 
		/// cell is located.</param>
		public override string BeginCellEdit(ITextGridView view, int row, int column)
		{
			string strResult = string.Empty;
			if (_dataSource != null && _dataSource.IsIndexInRange(row))
			{
				// Editing always starts from the current name, whatever column was clicked, so the
				// editor never opens empty for a valid row.
				strResult = _dataSource[(int)row].CurrentName;

			}
			return strResult;
		}

		/// <summary>
		/// Cancel cell editing, restoring its original contents.
		/// </summary>
		/// <param name="view">The view in which the cell is being edited - 
		/// all active <see cref="ITextGridView"/> implementations will provide 
		/// useful contextual input.</param>
		/// <param name="row">The zero-based index of the row in which the cell 
		/// is located.</param>
		/// <param name="column">The zero-based index of the column in which the 
		/// cell is located.</param>
		public override void CancelCellEdit(ITextGridView view, int row, int column)
		{
			// Nothing is written during editing, so redrawing everything restores the shown value.
			InvalidateAll();
		}

		/// <summary>
		/// Commit modifications made to value of cell being edited.
		/// </summary>
		/// <param name="view">The view in which the cell is being edited - 
		/// all active <see cref="ITextGridView"/> implementations will provide 
		/// useful contextual input.</param>
		/// <param name="row">The zero-based index of the row in which the cell 
		/// is located.</param>
		/// <param name="column">The zero-based index of the column in which the 
		/// cell is located.</param>
		/// <param name="value">String representation of cell's new contents.</param>
		public override void CommitCellEdit(ITextGridView view, int row, int column, string value)
		{
			if (_dataSource != null && _dataSource.IsIndexInRange(row))
			{
				FileListView flv = _dataSource[(int)row];

				try
				{
					// The rename can throw; the message is shown as a notification instead of
					// being rethrown, and the cell keeps the old name.
					flv.CurrentName = value;
				}
				catch (Exception ex)
				{
					// The innermost exception holds the actual file system message.
					ex = ex.GetBaseException();
					string strErrorMessage
						= ("File FileWrangler error:\n" + ex.Message).CleanMultiLine();
					_presenter.ShowNotification(
						typeof(FileListGridModel),
						strErrorMessage.CleanMultiLine(),
						MessageLevel.Error);
				}
			}
		}

		/// <summary>
		/// Raise or otherwise respond to the EditingTextChanged event.
		/// </summary>
		/// <param name="view">The view raising the event. All active 
		/// <see cref="ITextGridView"/> implementations should provide they
		/// selves to this argument to allow the grid model implementor
		/// context based handling of the event.</param>
		public override void EditingValueChanged(ITextGridView view)
		{
		}

		/// <summary>
		/// Method is called by the grid for the model to handle a UI command.
		/// </summary>
		/// <remarks>
		/// Note: command action modes are usually implenented in the following
		/// precedence sequence <see langword="if"/> (commandAction.HasFlag(contextMenu)) {/* Handle the command and set handled=<see langword="true"/>. */}
		/// <see langword="if"/> (commandAction.HasFlag(openPrimaryEditor) { ... }
		/// <see langword="if"/> (commandAction.HasFlag(presentator) { ... }
		/// The precedence list could enter here.
		/// </remarks>
		/// <param name="view">The view which invoked the command by posting 
		/// an event to its host <see cref="WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface.IGridContainer"/>.</param>
		/// <param name="commandAction">The command action(s) required.</param>
		/// <param name="address">The address of the cell for which the 
		/// command applies</param>
		/// <param name="commandParameter">Command parameter (optional).</param>
		/// <param name="handled">The action handlind responsibility which has been designated
		/// to the <seealso cref="WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Controller.GridController"/>
		/// must set this value <see langword="true"/> when
		/// the command is handled.</param>
		public override void HandleCommand(ITextGridView view, CommandAction commandAction, WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.Cell address, object commandParameter, ref bool handled)
		{
			// The context-menu mark toggle works only when marks apply per file.
			if (_presenter.FileMarkMode == FileMarkMode.Manual)
			{
				if (commandAction.HasFlag(CommandAction.ContextMenu))
				{
					if (address.IsCell && address.Column == (int)ColumnID.Mark)
					{
						FileListView fileToToggle = null;
						if (_dataSource != null && _dataSource.IsIndexInRange(address.Row))
						{
							fileToToggle = _dataSource[(int)address.Row];
						}
						if (fileToToggle != null)
						{
							var sel = GetSelection();
							// The clicked row is flipped first; if it belongs to the selection
							// every selected row then gets that same value, so a mixed selection
							// becomes all marked or all unmarked.
							bool value = !fileToToggle.Marked;
							fileToToggle.Marked = value;
							if (sel.ContainsRow(address.Row))
							{
								// Only the selection bounds are walked, TopRow to BottomRow
								// inclusive.
								for (int rowIndex = sel.Bounds.TopRow; rowIndex <= sel.Bounds.BottomRow; rowIndex++)
								{
									fileToToggle = _dataSource[rowIndex];
									fileToToggle.Marked = value;
								}
							}
						}
						// Handled even when the row is out of range, so a click on the mark column
						// never goes on to a default action.
						handled = true;
					}
				}
			}

			// A presenter action on a column header sorts by that column; a column with no sort
			// property passes an empty name.
			if (commandAction.HasFlag(CommandAction.Presenator) && address.IsColumnHead)
			{
					_presenter.Grid_Sort(GetColumnSortProperty((ColumnID)address.Column));
					handled = true;
			}

			if (commandAction.HasFlag(CommandAction.Presenator) && address.IsCell)
			{
				// Every presenter action on a cell counts as handled, including columns with no
				// action.
				switch (address.Column)
				{
					case (int)ColumnID.CurrentName:
						ShowCellEditor();
						break;
					case (int)ColumnID.CurrentIcon:
					case (int)ColumnID.NewIcon:
					case (int)ColumnID.NewName:
						_presenter.File_OpenFiles();
						break;
					case (int)ColumnID.Path:
						_presenter.File_OpenFolders();
						break;
				}
				handled = true;
			}
		}

		private bool IsImageColumn(ColumnID columnId)
		{
			return columnId == ColumnID.Mark
				|| columnId == ColumnID.State
				|| columnId == ColumnID.CurrentIcon
				|| columnId == ColumnID.NewIcon;
		}

		private string GetColumnSortProperty(ColumnID columnId)
		{
			switch (columnId)
			{
				case ColumnID.Mark:
					return "Marked";
				case ColumnID.CurrentName:
					return "CurrentName";
				case ColumnID.NewName:
					return "NewName";
				case ColumnID.Size:
					return "Size";
				case ColumnID.LastModified:
					return "LastModified";
				case ColumnID.Path:
					return "CurrentPath";
				case ColumnID.Depth:
					return "Depth";
			}
			return string.Empty;
		}

		private void UpdateDimensions(CellPresenterCellImage cellPresenterIcon)
		{
			ImageSource iconSource = cellPresenterIcon.IconImage as ImageSource;
			if (iconSource != null)
			{
				// Both sides are multiplied by 16 / height, so an image 32 high and 32 wide is
				// reported as 16 by 16; for a 16-pixel icon the size is unchanged.
				double sourceDim = iconSource.Height;
				const double BASE_ICON_HEIGHT = 16.0;
				double scale = BASE_ICON_HEIGHT / sourceDim;
				cellPresenterIcon.ImageWidth = (float)(iconSource.Width * scale);
				cellPresenterIcon.ImageHeight = (float)(iconSource.Height * scale);
			}
		}
	}
}
