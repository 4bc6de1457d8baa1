/*
 * Selects the whole grid. The optional boolean parameter, defaulting to false, is passed to
 * SelectAll. The action is always enabled and returns no capture.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Edit;

public class CmdActionSelect : CmdActionBase
{
    public CmdActionSelect()
    {
    }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
        if (!CanExecute(context, objParams)) return null;

        var boolRow = objParams.GetParameter(false);
        context.Presenter.SelectAll(boolRow);

        // Selection changes do not touch the data, so there is nothing to return.
        return null;
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
        return true;
    }
}
