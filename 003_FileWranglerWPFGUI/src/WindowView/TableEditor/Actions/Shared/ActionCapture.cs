/*
 * Base for undo records of table edits. It stores the refresh flags of the command that produced
 * it, the document whose view it changes and an optional cell selection. Subclasses undo or redo
 * their own change and then call the base, which replays the property undo list only if it was
 * ever created.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Constant;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.ActionUndoStructure.Specialised;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared
{
    public abstract class ActionCapture : IActionUndo
    {
        protected ActionCapture(ICommandAction command, ActionContext context, CellSelection cellSelection)
        {
            _refreshFlags = command.RefreshFlags;
            _document = context.Document;
            _cellSelection = cellSelection;
        }

        public RefreshFlags RefreshFlags
        {
            get
            {
                return _refreshFlags;
            }
        }

        /// <summary>
        /// Created on first access, so a capture with no property changes carries no list.
        /// </summary>
        public SimpleUndoList PropertyUndoList
        {
            get
            {
                if(_undoProperyList == null)
                {
                    _undoProperyList = new SimpleUndoList();
                }

                return _undoProperyList;
            }
        }

        public abstract bool HasChanges();

        public virtual void Undo()
        {
            if(_undoProperyList != null)
            {
                _undoProperyList.Undo();
            }
        }

        public virtual void Redo()
        {
            if(_undoProperyList != null)
            {
                _undoProperyList.Redo();
            }
        }

        /// <summary>
        /// Exchanges the stored selection for the given one and returns the old one; when no
        /// selection was stored, nothing is swapped and null is returned.
        /// </summary>
        public CellSelection SwapSelection(CellSelection cellSelection)
        {
            if (_cellSelection == null)
                return null;

            CellSelection result = _cellSelection;

            _cellSelection = cellSelection;

            return result;
        }

        /// <summary>
        /// Null when the document is null, so callers check the view before acting on it.
        /// </summary>
        protected View ResolveView()
        {
            return _document?.DataView;
        }

        private readonly RefreshFlags _refreshFlags;
        private readonly IDocument _document;
        private CellSelection _cellSelection;
        private SimpleUndoList _undoProperyList;
    }
}
