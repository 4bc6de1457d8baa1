/*
 * Carries out planned renames and undoes them. Each RenameJob snapshots a RenameFile's current and
 * new names when created, renames the physical file on Execute, reverses it on Rollback and
 * reports back to the RenameFile. RenameJobCollection runs its jobs in list order under a monitor
 * that can stop the run, raising begin, per-file and end events with one shared argument object.
 * It rolls back in reverse order and keeps renamed, errored and rolled-back counts.
 */
namespace FileWrangler.Engine.Operation.Model
{
    using System;
    using System.Collections.Generic;

    using WelmeLio.Core.Architecture.Interface;
    using WelmeLio.Core.Architecture.Logging;
    using WelmeLio.Core.Architecture.Logging.Extentions;

    using FileWrangler.Engine.Operation.Events;

    public class RenameJob
    {
        #region Fields

        private readonly RenameFile _rfSource;
        private readonly string _strFrom;
        private readonly string _strTo;

        private bool _bRenamed;
        private Exception _expError;

        #endregion

        /// <summary>
        /// Names are read once here, so later edits to the RenameFile's new name do not change what
        /// this job renames or restores.
        /// </summary>
        internal RenameJob(RenameFile rfSource)
        {
            _rfSource = rfSource;
            _strFrom = _rfSource.Physical.FileName;
            _strTo = _rfSource.NewName;
        }

        #region Properties

        public RenameFile Source
        {
            get { return _rfSource; }
        }

        public string NameFrom
        {
            get { return _strFrom; }
        }

        public string NameTo
        {
            get { return _strTo; }
        }

        public Exception Error
        {
            get { return _expError; }
        }

        #endregion Properties

        /// <summary>
        /// Any exception is logged and kept in Error rather than thrown. The job is then not marked
        /// renamed, so Rollback skips it.
        /// </summary>
        public bool Execute()
        {
            try
            {
                this.RenameFile(_strFrom, _strTo);

                _bRenamed = true;
                _rfSource._FileRenamed(false);

                return true;
            }
            catch (Exception e)
            {
                AppLog.Output
                    .WriteError("Renaming file", e);

                _expError = e;
            }

            return false;
        }

        /// <summary>
        /// Only a job whose Execute succeeded is reversed, and a failed reverse is swallowed with
        /// the job still marked renamed. The source's name state is refreshed in every case,
        /// whether or not anything moved.
        /// </summary>
        public bool Rollback()
        {
            bool bRollbackSuccess = false;

            if (_bRenamed)
            {
                try
                {
                    this.RenameFile(_strTo, _strFrom);

                    _bRenamed = false;
                    bRollbackSuccess = true;
                }
                catch (Exception)
                {
                }
            }

            _rfSource._UpdateNewNameState(); // Restore the proper new file name validity

            return bRollbackSuccess;
        }

        /// <summary>
        /// The destination is the directory name followed directly by the new name, with no
        /// separator added. When the names differ only by case, for example "photo.jpg" to
        /// "Photo.JPG", the file first moves to "cs_Photo.JPG" and then to the target. That way
        /// each move is between names that differ by more than case.
        /// </summary>
        private void RenameFile(string strFrom, string strTo)
        {
            // Slight workaround for Case insensitive problems
            bool bForceCaseSensitive = string.Compare(strFrom, strTo, true) == 0;

            string strDest;
            PhysicalFile pfFile = _rfSource.Physical;

            strDest = pfFile.DirectoryName + strTo;

            if (bForceCaseSensitive)
            {
                pfFile.MoveTo(pfFile.DirectoryName + "cs_" + strTo);
            }

            pfFile.MoveTo(strDest);
        }
    }

    public class RenameJobCollection : IEnumerable<RenameJob>
    {
        #region Fields

        private readonly List<RenameJob> _lstRenameJobs = new List<RenameJob>();

        private int _intRenamedCount;
        private int _intErroredCount;
        private int _intRolledBackCount;

        #endregion

        internal RenameJobCollection() { }

        public int Count
        {
            get { return _lstRenameJobs.Count; }
        }

        public RenameJob this[int intIndex]
        {
            get { return _lstRenameJobs[intIndex]; }
        }

        public IEnumerator<RenameJob> GetEnumerator()
        {
            return _lstRenameJobs.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #region Properties

        public int RenamedCount
        {
            get { return _intRenamedCount; }
        }

        public int ErroredCount
        {
            get { return _intErroredCount; }
        }

        public int RolledBackCount
        {
            get { return _intRolledBackCount; }
        }
        #endregion Properties

        #region Events
        private event EventHandler _evntRenameBegin;

        private event RenameFileEventHandler _evntRenamingFile;
        private event RenameFileEventHandler _evntRenamedFile;

        private event EventHandler _evntRenameEnd;

        public event EventHandler RenameBegin
        {
            add { _evntRenameBegin += value; }
            remove { _evntRenameBegin -= value; }
        }

        public event RenameFileEventHandler RenamingFile
        {
            add { _evntRenamingFile += value; }
            remove { _evntRenamingFile -= value; }
        }

        public event RenameFileEventHandler RenamedFile
        {
            add { _evntRenamedFile += value; }
            remove { _evntRenamedFile -= value; }
        }

        public event EventHandler RenameEnd
        {
            add { _evntRenameEnd += value; }
            remove { _evntRenameEnd -= value; }
        }
        #endregion

        public void RenameFiles(IMonitor imTask)
        {
            RenameJob rjRename;
            // One argument object is reused for every file, and SetState points it at the current
            // index. A false Proceed after RenamingFile skips that file.
            RenameFileEventArgs rfeaEventArgs = new RenameFileEventArgs(this);

            int intCounter = 0;

            // RolledBackCount is not reset here; only RollbackFiles resets it.
            _intRenamedCount = 0;
            _intErroredCount = 0;

            if (_evntRenameBegin != null)
            {
                _evntRenameBegin(this, EventArgs.Empty);
            }

            imTask.SetMessageTemplate("Renaming files");
            imTask.Initialise(_lstRenameJobs.Count);

            // Stopping the monitor ends the loop early and leaves later jobs untouched; RenameEnd
            // is still raised.
            while (imTask.Running && intCounter < _lstRenameJobs.Count)
            {
                imTask.UpdateProgress(intCounter + 1);

                rjRename = _lstRenameJobs[intCounter];

                rfeaEventArgs.SetState(intCounter);

                if (_evntRenamingFile != null)
                {
                    _evntRenamingFile(this, rfeaEventArgs);
                }

                if (imTask.Running
                        && rfeaEventArgs.Proceed)
                {
                    if (rjRename.Execute())
                    {
                        _intRenamedCount++;
                    }
                    else
                    {
                        _intErroredCount++;
                    }

                    // RenamedFile fires for every attempted job, failed or not, while skipped jobs
                    // raise only RenamingFile.
                    if (_evntRenamedFile != null)
                    {
                        _evntRenamedFile(this, rfeaEventArgs);
                    }
                }

                intCounter++;
            }

            if (_evntRenameEnd != null)
            {
                _evntRenameEnd(this, EventArgs.Empty);
            }

            GC.Collect(); // Clean up the memory mapped files etc
        }

        public void RollbackFiles(IMonitor imTask)
        {
            RenameJob rjRename;
            RenameFileEventArgs rfeaEventArgs = new RenameFileEventArgs(this);

            // Runs from the last job to the first, the opposite of RenameFiles, so a name taken by
            // a later rename is freed before an earlier job moves back into it.
            int intCounter = _lstRenameJobs.Count - 1;

            _intRolledBackCount = 0;

            if (_evntRenameBegin != null)
            {
                _evntRenameBegin(this, EventArgs.Empty);
            }

            imTask.SetMessageTemplate("Rolling back files");
            imTask.Initialise(_lstRenameJobs.Count);

            while (imTask.Running && intCounter >= 0)
            {
                // Progress counts down from the total to 1.
                imTask.UpdateProgress(intCounter + 1);

                rjRename = _lstRenameJobs[intCounter];

                rfeaEventArgs.SetState(intCounter);

                if (_evntRenamingFile != null)
                {
                    _evntRenamingFile(this, rfeaEventArgs);
                }

                // Proceed is not consulted here, so every job is attempted while the monitor runs.
                // Only successful rollbacks lower RenamedCount and raise RenamedFile.
                if (imTask.Running
                        && rjRename.Rollback())
                {
                    _intRenamedCount--;
                    if (_evntRenamedFile != null)
                    {
                        _evntRenamedFile(this, rfeaEventArgs);
                    }

                    _intRolledBackCount++;
                }

                intCounter--;
            }

            if (_evntRenameEnd != null)
            {
                _evntRenameEnd(this, EventArgs.Empty);
            }

            GC.Collect(); // Clean up the memory mapped files etc
        }

        internal void Add(RenameFile rfAdd)
        {
            // Jobs run in the order they were added.
            _lstRenameJobs.Add(new RenameJob(rfAdd));
        }
    }
}
