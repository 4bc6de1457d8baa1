/*
 * Overrides the text shown for every cell inside the grid selection's bounds with the text
 * currently being edited, so one edit previews across a multi-cell selection. Changing the text
 * redraws the whole grid.
 */
using System;
using System.Linq;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Model.Effects
{
    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Common;

    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Adapter;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;

    public class CellEditEffect : ICellPresentEffect
    {
        private readonly EditTableGridModel _gridModel;

        private string _selectText = string.Empty;

        public CellEditEffect(EditTableGridModel gridModel)
        {
            _gridModel = gridModel;
        }

        public string SelectText
        {
            get => _selectText;
            set
            {
                // The grid is redrawn only when the text actually differs, which avoids a repaint
                // on every unchanged keystroke update.
                if ( !Object.Equals(_selectText, value) )
                {
                    _selectText = value;
                    _gridModel.InvalidateAll();
                }
            }
        }

        /// <summary>
        /// Only text cells are affected; headers and other presenter types, and cells outside the
        /// selection bounds, keep their normal content.
        /// </summary>
        public void Apply(ICellPresenter cellPresenter)
        {
            CellPresenterCellText? presenter = cellPresenter as CellPresenterCellText;

            if (presenter == null)
            {
                return;
            }

            if ( !_gridModel.Presenter.Selection.Bounds.Contains(cellPresenter.Column, cellPresenter.Row) )
            {
                return;
            }

            presenter.CellText = _selectText;
        }

    }
}
