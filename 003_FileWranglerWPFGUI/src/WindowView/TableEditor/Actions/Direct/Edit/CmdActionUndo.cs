/*
 * Undoes the last entry on the document's undo stack. The constructor copies RefreshFlags from the
 * capture that is about to be undone, so this action refreshes the view as the original change
 * did. Execute returns no capture of its own.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Edit;

public class CmdActionUndo : CmdActionBase
{
    public CmdActionUndo(ActionContext context)
    {
        ApplyActionSettings(context);
    }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        if (!CanExecute(context, objParams)) return null;

        context.Document.UndoBroker.UndoStack.Undo();

        return null;
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
        if (context.Document.UndoBroker.UndoStack.CanUndo())
            return true;

        return false;
    }

    private void ApplyActionSettings(ActionContext context)
    {
        // When the next undo entry is not an ActionCapture, the default flags are kept.
        var cap = context.Document.UndoBroker.UndoStack.UndoAction() as ActionCapture;
        if (cap != null)
        {
            RefreshFlags = cap.RefreshFlags;
        }
    }
}
