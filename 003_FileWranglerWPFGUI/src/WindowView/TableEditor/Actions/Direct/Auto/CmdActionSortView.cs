using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Auto
{
    /// <summary>
    /// 
    /// </summary>
    public class CmdActionSortView : CmdActionBase
    {

        /// <summary>
        /// 
        /// </summary>
        public CmdActionSortView()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public bool AddColumn { get; set; }


        /// <summary>
        /// Execute the behaviour of the action.
        /// </summary>
        /// <param name="objParams">Event parameters object, may be ignored by action </param>
        public override ActionCapture Execute(
            ActionContext context,
            object objParams)
        {
            // get the view model from the presentation context
            View view = context.Document.DataView;

            // check is there a column index supplied
            ColumnIndex = objParams.GetParameter(ColumnIndex);

            // check the column is with in the range of the view
            if (view.Columns.IsIndexInRange(ColumnIndex))
            {
                // record the current sort so it can be undone
                RowSort sortPrevious = view.Rows.Sort.Clone();
                // The row order is captured before the sort changes, since ApplySort below
                // rearranges the rows.
                var orderPrevious = view.Rows.GetRowOrder();

                // get the column to sort by
                Column column = view.Columns[ColumnIndex];

                // are we adding the sort
                if (AddColumn)
                {
                    // add the column to the sort
                    view.Rows.Sort += column;
                }
                else
                {
                    // remove the column from the sort
                    view.Rows.Sort %= column;
                }

                // apply the changes to the sort
                view.Rows.ApplySort(false);

                // push the result into a result action - done at the end to make sure no caching takes place
                return new ActionCaptureSortChange(this, context, orderPrevious, sortPrevious);
            }

            // nothing to do
            return null;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="objParams"></param>
        public static bool CanExecute(ActionContext context,
            object objParams)
        {
            // there must be a view to sort
            if (context?.Document?.DataView == null)
            {
                // ColumnIndex is not checked here; an out-of-range index passes CanExecute and
                // Execute then returns null.
                return false;
            }
            return true;
        }
    }
}
