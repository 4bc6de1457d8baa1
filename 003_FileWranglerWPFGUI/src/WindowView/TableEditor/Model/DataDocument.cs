/*
 * Holds one editable table for the editor, together with a simple view over it, an undo history
 * and a culture for the document. Replacing the table disposes the old view, clears the undo
 * history and builds a new view, and disposing the document does the same with a null table.
 * Change tracking compares the undo stack with a storage marker that SaveComplete sets. Property
 * changes are announced through the NotificationObject base so that bound UI can refresh.
 */
using System;
using System.Linq;
using System.Windows;
using System.Globalization;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Model
{
    using WelmeLio.Core.Common;
    using WelmeLio.Core.ActionUndoStructure;
    using WelmeLio.Core.ActionUndoStructure.Interfaces;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Selection;

    using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
    using WelmeLio.Core.TextTable.Import;
    using WelmeLio.Core.TextTable.Import.Interface;

    public class DataDocument : NotificationObject, IDocument, IDisposable
    {
        private bool _bDisposed = false;
        protected bool _Disposed => _bDisposed;

        #region Field

        private readonly Guid _guidID;
        private string _strDocumentRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciDocumentRegion = CultureInfo.CurrentCulture;

        private IConfiguration? _configuration;

        private Table? _tableDocument;
        private View? _viewDocument = null;

        private readonly ActionUndoBroker _actionUndoBroker;
        private IActionContainer? _currentUndoContainer;

        #endregion //Field

        #region Constructor

        /// <summary>
        /// Assigning through the property rather than the field creates the view and clears the
        /// undo history for the initial table.
        /// </summary>
        public DataDocument(Table? tableDocument)
        {
            _guidID = Guid.NewGuid();

            _actionUndoBroker = new ActionUndoBroker();
            _currentUndoContainer = _actionUndoBroker.UndoStack;

            DocumentTable = tableDocument; //Not from backing field for change detection
        }

        #endregion //Constructor

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the table and view only when called from Dispose. The finalizer path only marks
        /// the instance as disposed.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        { 
            if (!_bDisposed)
            { 
                if (bDisposing)
                {
                    DocumentTable = null;
                }
            }
            _bDisposed = true;
        }

        /// <summary>
        /// Helper that throws ObjectDisposedException after disposal, for members that must not run
        /// on a disposed document.
        /// </summary>
        protected void _CheckDisposed()
        {
            if (_bDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        ~DataDocument()
        {
            Dispose(false);
        }

        #endregion //IDisposable

        #region IDocument - Properties

        public Guid ID => _guidID;

        public string DocumentRegionName
        {
            get => _strDocumentRegion;
            set
            {
                // Runs only when the name actually changes. An unrecognised culture name falls
                // back to the current culture. The stored name is then replaced by the resolved
                // culture's Name, so an invalid value ends up as the current culture's name.
                if ( this.SetAndNotify(ref _strDocumentRegion, value) )
                {
                    try
                    {
                        _ciDocumentRegion = CultureInfo.GetCultureInfo(value);
                    }
                    catch (Exception)
                    {
                        _ciDocumentRegion = CultureInfo.CurrentCulture;
                    }

                    _strDocumentRegion = _ciDocumentRegion.Name;
                    //Do not notify _ciDocumentRegion as this structure is not the data for underlying data grid
                }
            }
        }

        public CultureInfo DocumentRegion => _ciDocumentRegion;

        public IConfiguration? Configuration
        {
            get => _configuration;
            private set
            {
                if ( !Object.Equals(_configuration, value) )
                {
                    _configuration = value;
                    RaisePropertyChanged(nameof(Configuration));
                }
            }
        }

        /// <summary>
        /// Switching tables invalidates the old view and any undo actions recorded against it, so
        /// both are discarded before the new table is stored. A null table leaves the document
        /// without a view.
        /// </summary>
        public Table? DocumentTable
        {
            get => _tableDocument;
            private set
            {
                if ( !Object.Equals(_tableDocument, value) )
                {
                    if (_viewDocument != null)
                    {
                        _viewDocument.Dispose();
                        _viewDocument = null;
                    }

                    if (_tableDocument != null)
                    {
                        _tableDocument = null;
                    }

                    _actionUndoBroker.Clear();

                    _tableDocument = value;

                    if (_tableDocument != null)
                    {
                        _viewDocument = _tableDocument.CreateSimpleView();
                    }
                }
            }
        }

        public View? DataView => _viewDocument;

        public ActionUndoBroker? UndoBroker => _actionUndoBroker;

        #endregion //IDocument - Properties

        #region IDocument - Methods

        /// <summary>
        /// True whenever the undo stack is not at the position last marked by SaveComplete, so
        /// undoing back to the saved point counts as unchanged.
        /// </summary>
        public bool HasChanged()
        {
            return !_actionUndoBroker.UndoStack.AtStorageMarker();
        }

        public void SaveComplete()
        {
            _actionUndoBroker.UndoStack.SetStorageMarker();
        }

        #endregion //IDocument - Methods

    }
}
