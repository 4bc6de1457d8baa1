/*
 * Pairs the document being edited with the presenter showing it; commands and undo captures take
 * this object, reading the data view from Document and the selection, font size and column sizing
 * from Presenter.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Constant;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared
{
    public class ActionContext
    {
        public ActionContext(IDocument document, IPresenter presenter)
        {
            _document = document;
            _presenter = presenter;
        }

        public IDocument Document
        {
            get
            {
                return _document;
            }
        }

        public IPresenter Presenter
        {
            get
            {
                return _presenter;
            }
        }

        private readonly IDocument _document;
        private readonly IPresenter _presenter;
    }
}
