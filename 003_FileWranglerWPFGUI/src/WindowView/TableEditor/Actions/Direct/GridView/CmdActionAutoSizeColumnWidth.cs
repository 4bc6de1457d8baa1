/*
 * Sizes every column of the grid to its content through the presenter. The action is always
 * available, marks itself as a structure change in its constructor and returns no undo capture,
 * since nothing in the document is edited.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.GridView
{
    public class CmdActionAutoSizeColumnWidth : CmdActionBase
    {
        public CmdActionAutoSizeColumnWidth()
        {
            this.StructureChange = true;
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;

            context.Presenter.AutoSizeAll(true);

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            return true;
        }
    }
}
