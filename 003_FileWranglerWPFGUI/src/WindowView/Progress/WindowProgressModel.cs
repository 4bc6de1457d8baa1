/*
 * Drives one rename or rollback run over a session's job list and feeds a grid and a progress bar.
 * Setting Session pulls its job list into RenameJobs, which connects the job events for logging
 * and loads one grid row per job. The start command asks the session for a tracker. While a
 * tracker is set, a 100 ms timer polls it, scrolls the grid to the current row and refreshes the
 * progress values. When the run completes, or when it is stopped or the window is closed, the
 * tracker is cleared and cancelled and Rollback is flipped. The next start therefore runs the
 * opposite operation.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Events;
using FileWrangler.Engine.Operation.Model;
using FileWrangler.WPFGUI.WindowView.Progress.Model;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace FileWrangler.WPFGUI.WindowView.Progress
{
    /// <summary>
    /// 
    /// </summary>
    public class WindowProgressModel : BaseWindowViewModel
    {
        private readonly IAppOnlineInteractiveService _appOnlineService;
        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so its handler can update bound properties
        /// directly. It is enabled only while TrackerRename is non-null.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

        private Session _sessionCurrent;
        private RenameJobCollection _renameJobs;
        private ITracker _trackerRename;
        /// <summary>
        /// False means the next run renames, and true means it rolls back. It is flipped after each
        /// completed or stopped run.
        /// </summary>
        private bool _bRollback;

        /// <summary>
        /// 
        /// </summary>
        public WindowProgressModel()
        {
            _appOnlineService = ApplicationInstance.Current.Services.Locate<IAppOnlineInteractiveService>();

            // Field initializers run before this body, so _listViewCollection already exists here.
            // The grid reads its rows from it, and the RenameJobs setter fills it.
            _viewGridModel = new RenameListGridModel
            {
                DataSource = _listViewCollection
            };

            // At 100 ms, progress and scrolling refresh at most ten times per second.
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(100);
            _timerUpdate.IsEnabled = false;
            _timerUpdate.Tick += _timerUpdate_Tick;
        }




        /// <summary>
        /// 
        /// </summary>
        protected override void DisposeObject()
        {
            // The timer is stopped first so that no tick runs against a model that is being torn
            // down.
            _timerUpdate.IsEnabled = false;
            _timerUpdate.Tick -= _timerUpdate_Tick;

            _viewGridModel.DataSource = null;

            // Clearing TrackerRename cancels any run in progress. Clearing RenameJobs unhooks the
            // job events and empties the grid rows.
            TrackerRename = null;
            RenameJobs = null;

            base.DisposeObject();
        }



        #region results/filters data and interface


        /// <summary>
        /// 
        /// </summary>
        public Session Session
        {
            get => _sessionCurrent;
            set
            {
                // Assigning the same session again does nothing, so the job list is not reloaded.
                if (!Equals(_sessionCurrent, value))
                {
                    _sessionCurrent = value;
                    // A null session gives a null job list, which clears the grid.
                    RenameJobs = _sessionCurrent?.GetRenameJobList();
                }
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public RenameJobCollection RenameJobs
        {
            get => _renameJobs;
            private set
            {
                if (!Equals(_renameJobs, value))
                {
                    if (_renameJobs != null)
                    {
                        // The old rows are removed before the old job list is disconnected, so the
                        // grid never shows jobs from two lists.
                        _listViewCollection.Clear();

                        // disconnect
                        _renameJobs.RenameBegin -= RenameJobs_RenameBegin;
                        _renameJobs.RenamedFile -= RenameJobs_RenamedFileEvent;
                        _renameJobs.RenameEnd -= RenameJobs_RenameEnd;
                    }

                    _renameJobs = value;

                    if (_renameJobs != null)
                    {
                        // connect
                        _renameJobs.RenameBegin += RenameJobs_RenameBegin;
                        _renameJobs.RenamedFile += RenameJobs_RenamedFileEvent;
                        _renameJobs.RenameEnd += RenameJobs_RenameEnd;

                        // Each job is wrapped in one RenameListView, in the list's own order.
                        _listViewCollection.Load(_renameJobs.Select(job => new RenameListView(job)));

                        // redraw the grid
                        _viewGridModel.NotifyRefresh();
                        // Columns are auto-sized only after the refresh, once the new rows are
                        // visible to the grid.
                        GridAutoSizeAll();
                    }
                }
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public RenameListGridModel GridView => _viewGridModel;


        // the current selection for the view
        private CellSelection _cellSelection = new CellSelection();

        /// <summary>
        /// 
        /// </summary>
        public CellSelection Selection
        {
            // the current view selection
            get => _cellSelection;
            // A null selection is ignored, so the view always has a selection object to bind to.
            set
            {
                // ignore null values they have no effect 
                if (value == null)
                {
                    return;
                }

                SetAndNotify(ref _cellSelection, value);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public string RenameName
        {
            get
            {
                // This is the label for the next run, and it follows the Rollback flag.
                if (_bRollback)
                {
                    return "Rollback";
                }
                return "Rename";
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public ITracker TrackerRename
        {
            get => _trackerRename;
            private set
            {
                if (!Equals(_trackerRename, value))
                {
                    // Replacing or clearing a tracker cancels the old one, so setting null is how
                    // a run is stopped.
                    if (_trackerRename != null)
                    {
                        // cancel the previous tracker
                        _trackerRename.Cancel();
                        _trackerRename = null;
                    }

                    _trackerRename = value;

                    // The timer runs only while a tracker is set.
                    _timerUpdate.IsEnabled = _trackerRename != null;

                    // All three progress values are derived from the tracker, so each change of
                    // tracker re-announces them.
                    RaisePropertyChanged(nameof(ShowProgress));
                    RaisePropertyChanged(nameof(ProgressSize));
                    RaisePropertyChanged(nameof(ProgressPosition));
                }
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public bool Rollback
        {
            get => _bRollback;
            set
            {
                // RenameName is derived from this flag, so its label is announced again whenever
                // the flag changes.
                if (SetAndNotify(ref _bRollback, value))
                {
                    RaisePropertyChanged(nameof(RenameName));
                }
            }
        }


        private readonly RenameListViewCollection _listViewCollection = new RenameListViewCollection();

        private readonly RenameListGridModel _viewGridModel;

        /// <summary>
        /// 
        /// </summary>
        public string Message
        {
            get => _strMessage;
            set
            {
                // ShowMessage is derived from the text, so it is re-announced with it.
                if (SetAndNotify(ref _strMessage, value))
                {
                    RaisePropertyChanged(nameof(ShowMessage));
                }
            }
        }

        /// <summary>
        /// Starting empty keeps ShowMessage false until a run reports something.
        /// </summary>
        private string _strMessage = string.Empty;

        /// <summary>
        /// 
        /// </summary>
        public bool ShowMessage => !string.IsNullOrEmpty(_strMessage);


        /// <summary>
        /// 
        /// </summary>
        public bool ShowProgress => _trackerRename != null;


        /// <summary>
        /// 
        /// </summary>
        public int ProgressSize => _trackerRename == null ? 0 : _trackerRename.TaskSize;


        /// <summary>
        /// 
        /// </summary>
        public int ProgressPosition => _trackerRename == null ? 0 : _trackerRename.TaskPosition;


        /// <summary>
        /// 
        /// </summary>
        /// <param name="parameter"></param>
        public bool? CheckCloseState(object parameter)
        {
            // With no run in progress, closing is allowed. Otherwise the run is cancelled,
            // Rollback flips so the next start reverses the operation, a message is shown, and
            // null is returned so the window refuses this close.
            if (TrackerRename == null)
            {
                return true;
            }

            TrackerRename = null;
            Rollback = !Rollback;

            Message = "Rename stopped.";
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        public void GridAutoSizeAll()
        {
            // Passes true to AutoSizeColumns for the whole grid.
            _viewGridModel.AutoSizeColumns(true);
        }


        /// <summary>
        /// 
        /// </summary>
        public void GridRedrawAll()
        {
            _viewGridModel.InvalidateAll();
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        /// <param name="count"></param>
        public void GridShowRow(int row, int count)
        {
            // Selects the single row at the tracker's position and scrolls to a later row so that
            // upcoming rows stay visible. For example, row 10 with count 4 selects row 10 and
            // brings row 14 into view.
            Selection = CellSelection.RowRange(row, 1);
            _viewGridModel.ScrollModelIntoView(Cell.RowCell(row + count));
        }


        #endregion results/filters data and interface


        #region Create Command Methods



        #region OperationStart


        RelayCommand _cmdOperationStart;

        /// <summary>
        /// 
        /// </summary>

        public ICommand CommandOperationStart =>
            _cmdOperationStart ??= new RelayCommand(ActionOperationStart, ActionCanOperationStart);

        private void ActionOperationStart(object objParams)
        {
            // This guards against a second start while a run is active, even if the command is
            // invoked directly.
            if (TrackerRename != null)
            {
                return;
            }

            // The summary from the previous run is cleared before the new run begins.
            HideMessage();

            // The tracker setter enables the timer, which then drives all progress updates. The
            // current Rollback flag decides the operation.
            TrackerRename = _sessionCurrent.StartRename(_renameJobs, _bRollback);
        }

        private bool ActionCanOperationStart(object objParam)
        {
            // Start and stop are mutually exclusive: start is enabled only with no tracker, and
            // stop only with one.
            return TrackerRename == null;
        }

        #endregion OperationStart


        #region OperationStop


        RelayCommand _cmdOperationStop;

        /// <summary>
        /// 
        /// </summary>

        public ICommand CommandOperationStop =>
            _cmdOperationStop ??= new RelayCommand(ActionOperationStop, ActionCanOperationStop);

        private void ActionOperationStop(object objParams)
        {
            // Clearing the tracker cancels it through the setter and stops the timer. Unlike
            // closing, this does not flip Rollback or set a message.
            TrackerRename = null;
        }

        private bool ActionCanOperationStop(object objParam)
        {
            return TrackerRename != null;
        }

        #endregion OperationStop


        #region Close

        RelayCommand _cmdClose;

        /// <summary>
        /// 
        /// </summary>

        public RelayCommand CommandClose => _cmdClose ??= new RelayCommand(ActionClose, CanClose);

        private void ActionClose(object objParams)
        {
            Presenter.Close(true);
        }

        private bool CanClose(object obj)
        {
            return true;
        }

        #endregion Close


        #region AutoSize


        RelayCommand _cmdAutoSize;

        /// <summary>
        /// 
        /// </summary>

        public RelayCommand CommandAutoSize => _cmdAutoSize ??= new RelayCommand(ActionAutoSize, CanAutoSize);

        private void ActionAutoSize(object objParams)
        {
            GridAutoSizeAll();
            GridRedrawAll();
        }

        private bool CanAutoSize(object obj)
        {
            return true;
        }

        #endregion AutoSize


        #endregion Create Commands methods




        #region Operation Event handler callbacks




        /// <summary>
        /// The tracker is polled instead of relying on events, so all UI updates happen on the
        /// dispatcher thread.
        /// </summary>
        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            if (TrackerRename != null)
            {
                if (TrackerRename.IsCompleted())
                {
                    // On completion, the grid scrolls to the final row with no lookahead, and the
                    // final progress values are published before the tracker is cleared.
                    GridShowRow(TrackerRename.TaskPosition, 0);
                    RaisePropertyChanged(nameof(ProgressSize));
                    RaisePropertyChanged(nameof(ProgressPosition));

                    // Clearing the tracker stops the timer, so this branch runs once per run.
                    TrackerRename = null;

                    // After a rename, the next start rolls back; after a rollback, it renames.
                    Rollback = !Rollback;

                    ShowCompleteMessage();

                    // WPF re-evaluates CanExecute right away, so start and stop enable correctly
                    // without waiting for user input.
                    CommandManager.InvalidateRequerySuggested();
                }
                else
                {
                    // While a run is in progress, the grid keeps four rows beyond the current one
                    // in view.
                    GridShowRow(TrackerRename.TaskPosition, 4);
                    RaisePropertyChanged(nameof(ProgressSize));
                    RaisePropertyChanged(nameof(ProgressPosition));
                }
            }
        }

        private void RenameJobs_RenameBegin(object sender, EventArgs e)
        {
            if (_bRollback)
            {
                // This header line precedes the per-file lines that RenameJobs_RenamedFileEvent
                // writes.
                AppLog.Output.Write($"Rolling back {_renameJobs.Count} files:");
            }
            else
            {
                AppLog.Output.Write($"Renaming {_renameJobs.Count} files:");
            }
        }


        private void RenameJobs_RenamedFileEvent(object sender, RenameFileEventArgs e)
        {
            // Logs one line per renamed file, indented under the header, with the old and new
            // names.
            AppLog.Output.Write($"\tfrom '{e.Item.NameFrom}' to '{e.Item.NameTo}'.");
        }


        private void RenameJobs_RenameEnd(object sender, EventArgs e)
        {

        }


        private void ShowCompleteMessage()
        {
            // With no job list there is nothing to summarize, so the message panel is hidden.
            if (_renameJobs == null)
            {
                HideMessage();
                return;
            }

            StringBuilder stringBuilder = new StringBuilder();

            // Each non-zero count adds one line, in the order renamed, rolled back, errored. For
            // example, 3 renamed and 1 errored gives "3 files renamed." and "1 file renames
            // errored." on two lines. If all counts are zero, the message is empty and the panel
            // hides.
            if (_renameJobs.RenamedCount > 0)
            {
                stringBuilder.Append(_renameJobs.RenamedCount);
                stringBuilder.Append(" files renamed.");
            }

            if (_renameJobs.RolledBackCount > 0)
            {
                // Line breaks are added only between parts, so the text never starts with an empty
                // line.
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.AppendLine();
                }

                stringBuilder.Append(_renameJobs.RolledBackCount);
                stringBuilder.Append(" files rolled back.");
            }

            if (_renameJobs.ErroredCount > 0)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.AppendLine();
                }

                stringBuilder.Append(_renameJobs.ErroredCount);
                stringBuilder.Append(" file renames errored.");
            }

            Message = stringBuilder.ToString();
        }


        private void HideMessage()
        {
            Message = string.Empty;
        }



        #endregion Operation Event handler callbacks

    }
}
