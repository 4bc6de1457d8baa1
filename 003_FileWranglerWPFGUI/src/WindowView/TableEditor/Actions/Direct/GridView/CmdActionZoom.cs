/*
 * Changes the grid font size one point at a time, or back to 12, and then auto-sizes the columns
 * to fit the new size. The parameter names a ZoomDirection, and Reset is used when none is given.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Constant;
using WelmeLio.Core.MVVM.Extensions;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.GridView
{
    public class CmdActionZoom : CmdActionBase
    {
        public CmdActionZoom()
        {
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;

            ZoomDirection direction = objParams.GetParameter<ZoomDirection>(ZoomDirection.Reset);

            // Reset, and any direction not listed below, keep this 12-point default.
            double dblFontSize = 12;

            switch (direction)
            {
                case ZoomDirection.In:
                    // Steps from the presenter's current size, so repeated zooms accumulate one
                    // point each.
                    dblFontSize = context.Presenter.GetFontSize() + 1;
                    break;
                case ZoomDirection.Out:
                    dblFontSize = context.Presenter.GetFontSize() - 1;
                    break;
                case ZoomDirection.Reset:
                    //Default size is fine.
                    break;
            }

            context.Presenter.SetFontSize(dblFontSize);
            context.Presenter.AutoSizeAll(true);

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            ZoomDirection direction = objParams.GetParameter<ZoomDirection>(ZoomDirection.Reset);

            // The limits keep the size between 6 and 20: at 19, In is allowed and gives 20, after
            // which In is disabled; at 7, Out gives 6 and then stops. Reset is offered only when
            // the size differs from 12.
            switch (direction)
            {
                case ZoomDirection.In:
                    return context.Presenter.GetFontSize() < 20;
                case ZoomDirection.Out:
                    return context.Presenter.GetFontSize() > 6;
                case ZoomDirection.Reset:
                    return context.Presenter.GetFontSize() != 12;
            }

            return true;
        }
    }
}
