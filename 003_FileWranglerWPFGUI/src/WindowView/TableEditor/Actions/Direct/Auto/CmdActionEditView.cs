using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Auto
{
    /// <summary>
    /// 
    /// </summary>
    public class CmdActionEditView : CmdActionBase
    {
        /// <summary>
        /// 
        /// </summary>
        public CmdActionEditView()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public string UpdateValue { get; set; }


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

            // get the selection
            CellSelection cellSelection = context.Presenter.Selection;

            // create an iterator for the selected cells
            CellIteratorSource iterator = new CellIteratorSource(view, cellSelection.Bounds);

            // check is there an update value supplied
            UpdateValue = objParams.GetParameter(UpdateValue);

            // begin capture
            view.Source.BeginCapture();

            // do the editor
            view.SetValue(iterator, UpdateValue);

            // create an action to capture and undo
            return new ActionCaptureGridChange(this, context, cellSelection, view.Source.EndCapture());
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="objParams"></param>
        /// <returns></returns>
        public static bool CanExecute(
            ActionContext context,
            object objParams)
        {
            // there must be a view to edit
            if (context?.Document?.DataView == null)
            {
                // Only the view is checked here; Execute also reads the presenter's selection.
                return false;
            }
            return true;
        }
    }
}
