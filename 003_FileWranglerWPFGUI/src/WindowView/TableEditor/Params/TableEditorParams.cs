using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Params {

    /// <summary>
    /// Exchange parameters for the TableEditor in and out
    /// </summary>
    public class TableEditorParams {

        /// <summary>
        /// Human readable name of the table
        /// </summary>
        private string _tableName = null;

        /// <summary>
        /// Determines whether we need to silently save out the table
        /// </summary>
        private bool _silentClose = false;

        /// <summary>
        /// Data table loaded
        /// </summary>
        private Table _dataSource = null;

        /// <summary>
        /// Copies/pastes default settings for copy/paste operations
        /// </summary>
        private IConfiguration _configuration = null;

        /// <summary>
        /// Function for saving out the table
        /// </summary>
        private Func<IReportSource, bool> _funcSaveTable;

        /// <summary>
        /// Default constructor of the parameters
        /// </summary>
        public TableEditorParams() { }

        /// <summary>
        /// Human readable name of the table
        /// </summary>
        public string TableName {
            get {
                // Used for the window title. Null or empty gives the default name.
                return _tableName;
            }
            set {
                _tableName = value;
            }
        }

        /// <summary>
        /// Determines whether we need to silently save out the table
        /// </summary>
        public bool SilentClose {
            get {
                // When true, closing saves without asking the user.
                return _silentClose;
            }
            set {
                _silentClose = value;
            }
        }

        /// <summary>
        /// Data table loaded
        /// </summary>
        public Table DataSource {
            get {
                // When null, the editor opens with no document and no commands are available.
                return _dataSource;
            }
            set {
                _dataSource = value;
            }
        }

        /// <summary>
        /// Copies/pastes default settings for copy/paste operations
        /// </summary>
        public IConfiguration Configuration {
            get {
                // Passed as the default format to cut and copy.
                return _configuration;
            }
            set {
                _configuration = value;
            }
        }

        /// <summary>
        /// Function for saving out the table
        /// </summary>
        public Func<IReportSource, bool> SaveFunction {
            get {
                // When null, the save command is disabled and every save attempt returns false.
                return _funcSaveTable;
            }
            set {
                _funcSaveTable = value;
            }
        }

        /// <summary>
        /// Saves the table if applicable
        /// </summary>
        /// <param name="tableSave">Table contents to save</param>
        /// <returns>true if can and did save</returns>
        internal bool SaveTable(IReportSource tableSave) {
            // Not set?
            if (_funcSaveTable == null) { return false; }

            // Just go
            return _funcSaveTable(tableSave);
        }
    }
}
