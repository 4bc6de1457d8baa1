/*
 * Placeholder command that is never available and does nothing: CanExecute is always false and
 * Execute returns null without touching the context.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared
{
    public class CmdActionEmpty : CmdActionBase
    {
        public CmdActionEmpty()
        {
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            CanExecute(context, objParams);
            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            return false;
        }
    }
}
