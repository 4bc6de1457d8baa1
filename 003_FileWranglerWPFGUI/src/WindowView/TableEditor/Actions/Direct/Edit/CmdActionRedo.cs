/*
 * Redoes the next entry on the document's undo stack. The constructor copies RefreshFlags from the
 * capture that is about to be redone, so this action reports the same refresh needs as the change
 * it replays. Execute returns no capture of its own.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Edit;

public class CmdActionRedo : CmdActionBase
{
    public CmdActionRedo(ActionContext context)
    {
        ApplyActionSettings(context);
    }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        if (!CanExecute(context, objParams)) return null;

        context.Document.UndoBroker.UndoStack.Redo();

        return null;
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
        if (context.Document.UndoBroker.UndoStack.CanRedo())
            return true;

        return false;
    }

    private void ApplyActionSettings(ActionContext context)
    {
        // When the next redo entry is not an ActionCapture, the default flags are kept.
        var cap = context.Document.UndoBroker.UndoStack.RedoAction() as ActionCapture;
        if (cap != null)
        {
            RefreshFlags = cap.RefreshFlags;
        }
    }
}
