using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface
{
   /// <summary>
   /// An adapter to a Document that supports the Action Interface.
   /// </summary>
   public interface IPresenter
   {
      /// <summary>
      /// Gets or sets the selection state of the Document.
      /// </summary>
      CellSelection Selection { get; set; }

      /// <summary>
      /// Both selections take a start index and a count, so selecting one column at index 3 is
      /// SelectColumns(3, 1).
      /// </summary>
      void SelectColumns(int column, int count);

      /// <summary>
      /// Takes the same start and count pair as SelectColumns, applied to rows.
      /// </summary>
      void SelectRows(int row, int count);

      /// <summary>
      /// Selects a rectangular block of cells rather than whole rows or columns.
      /// </summary>
      void SelectCells(CellRect cellRect);


      /// <summary>
      /// Select (or deselect) all rows and columns.
      /// </summary>
      /// <param name="select">
      /// True to select, false to deselect.
      /// </param>
      void SelectAll(bool select);

      /// <summary>
      /// Sets the font size for all dataview elements.
      /// </summary>
      void SetFontSize(double newFontSize);

      /// <summary>
      /// Gets the current font size.
      /// </summary>
      double GetFontSize();

      /// <summary>
      /// Relocate to a column.
      /// </summary>
      /// <param name="column">
      /// Zero origin column to be scrolled to.
      /// </param>
      void GotoColumn(int column);

      /// <summary>
      ///  Scroll to a row.
      /// </summary>
      /// <param name="row">
      /// Zero origin row to be scrolled to.
      /// </param>
      void GotoRow(int row);

      /// <summary>
      ///  Scroll to a cell.
      /// </summary>
      /// <param name="cell">
      /// Cell to be scrolled to.
      /// </param>
      void GotoCell(Cell cell);

      /// <summary>
      /// Request an automatic sizing of the column to content.
      /// </summary>
      /// <param name="allColumns">
      /// True for all columns, false to only do the selected columns.
      /// </param>
      void AutoSizeAll(bool allColumns);

      /// <summary>
      /// Statutory redraw.
      /// </summary>
      void RedrawAll();

      /// <summary>
      /// Processes a change that needs to get recorded in the DataObject History.
      /// </summary>
      /// <param name="action">
      /// Contains the action to be performed and that action's surrounding history.
      /// </param>
      void ProcessCommandAction(ICommandAction action, object p);
   }
}
