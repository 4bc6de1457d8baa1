using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.EditRow
{
    /// <summary>
    /// 
    /// </summary>
    public class CmdActionRowsSort : CmdActionBase
    {
        /// <summary>
        /// 
        /// </summary>
        public CmdActionRowsSort()
        {
        }


        /// <summary>
        /// Execute the behaviour of the action.
        /// </summary>
        /// <param name="objParams">Event parameters object, may be ignored by action </param>
        public override ActionCapture Execute(
            ActionContext context,
            object objParams)
        {
            // Sorting needs a selection of whole cells; an empty or row-only selection returns
            // null, so no undo entry is recorded.
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            View view = context.Document.DataView;
            CellSelection cellSelection = context.Presenter.Selection;

            // create an iterator for the selection the selected column are the ones to sort by
            CellIteratorSource iterator = new CellIteratorSource(view, cellSelection.Bounds);

            // The new sort starts empty, so the selected columns replace the current sort rather
            // than extending it.
            RowSortEditable rowSort = new RowSortEditable(RowSort.Empty);

            // get a descending/ascending sort parameter; ascending when none is given
            SortDirection sortDirection = objParams.GetParameter(SortDirection.Ascending);

            // record the current sort so it can be undone
            RowSort sortPrevious = view.Rows.Sort.Clone();
            // Both the old sort and the old row order are kept, because undoing must restore the
            // exact order the rows had, not just re-run the old sort.
            var orderPrevious = view.Rows.GetRowOrder();

            // add all the iterators columns to the new sort
            foreach (Column column in iterator.Columns())
            {
                // Columns are added in iterator order, so the first selected column is the primary
                // key and later ones break ties, all in the same direction.
                rowSort.AddBottom(column, sortDirection);
            }

            // apply the new sort and refresh the model
            view.Rows.Sort = new RowSort(rowSort);
            // The new sort is assigned before ApplySort; applying first would reorder by the
            // previous sort.
            view.Rows.ApplySort(false);

            // create an action to capture and undo
            return new ActionCaptureSortChange(
                this,
                context,
                orderPrevious,
                sortPrevious);
        }




        /// <summary>
        /// 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="objParams"></param>
        /// <returns></returns>
        public static bool CanExecute(ActionContext context,
            object objParams)
        {
            // the range must intersect the view and be at least 1 cell in size (else column count or row count is zero)
            if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsRows())
            {
                // A row-only selection names no columns to sort by.
                return false;
            }
            return true;
        }
    }
}
