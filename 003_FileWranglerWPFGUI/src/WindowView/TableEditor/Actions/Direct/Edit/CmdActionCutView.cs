/*
 * Cut runs the inherited copy on the current selection, then deletes that selection with a new
 * delete action and returns the delete's capture. It is enabled only when delete is enabled and
 * the selection is non-empty.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Edit;

public class CmdActionCutView : CmdActionCopyView
{
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        var objAction = new CmdActionDeleteView();

        base.Execute(context, objParams);
        return objAction.Execute(context, objParams);
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
        if (!CmdActionDeleteView.CanExecute(context, objParams))
        {
            return false;
        }

        if (!context.Presenter.Selection.IsEmpty()) return true;

        return false;
    }
}
