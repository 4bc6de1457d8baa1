/*
 * Holds the physical files found for a session in an ordered list plus an ID lookup, and guards
 * both with one lock. Changing RootDirectory, EntityFilter or SubDirectoryDepth asks the session
 * to start a new physical refresh, but only when the value really changes. _Add claims each file
 * by setting its owner and giving it a process-wide ID. RefreshBlock re-reads files and reports
 * each one to the session as updated or deleted, and _Clear releases every file.
 */
using System;
using System.Collections.Generic;
using FileWrangler.Engine.Operation.Constants;

namespace FileWrangler.Engine.Operation.Model
{
    public class
        PhysicalFileCollection
    {
        private readonly Session _sessionParent;
        /// <summary>
        /// Static, so IDs are unique across all collections. The first _Add gets ID 1, because
        /// Increment returns 2 and 1 is subtracted, so 0 is not handed out until the counter wraps.
        /// </summary>
        private static ulong _sUlNextFileId = 1;

        private readonly object _objLock = new object();
        private readonly List<PhysicalFile> _lstFiles = new List<PhysicalFile>();
        private readonly Dictionary<ulong, PhysicalFile> _dictFiles = new Dictionary<ulong, PhysicalFile>();

        private string _strRootDir = string.Empty;
        private FileSystemFilter _fsfEntityFilter;
        /// <summary>
        /// -1 is the floor the setter clamps to; any lower value, such as -5, is stored as -1.
        /// </summary>
        private Int32 _intTargetDepth = -1;

        internal PhysicalFileCollection(Session rsParent)
        {
            _sessionParent = rsParent;
        }

        public Int32 Count
        {
            get
            {
                lock (_objLock)
                    return _lstFiles.Count;
            }
        }
        public Session Session { get { return _sessionParent; } }

        public String RootDirectory
        {
            get { return _strRootDir; }
            set
            {
                if (!String.Equals(_strRootDir, value))
                {
                    _strRootDir = value;
                    _sessionParent.PhysicalRefreshStart();
                }
            }
        }
        public FileSystemFilter EntityFilter
        {
            get { return _fsfEntityFilter; }
            set
            {
                if (!Equals(_fsfEntityFilter, value))
                {
                    _fsfEntityFilter = value;
                    _sessionParent.PhysicalRefreshStart();
                }
            }
        }

        public Int32 SubDirectoryDepth
        {
            get { return _intTargetDepth; }
            set
            {
                value = Math.Max(-1, value);

                if (!Equals(_intTargetDepth, value))
                {
                    _intTargetDepth = value;
                    _sessionParent.PhysicalRefreshStart();
                }
            }
        }

        internal PhysicalFile this[Int32 intIndex]
        {
            get
            {
                lock (_objLock)
                    return _lstFiles[intIndex];
            }
        }

        internal PhysicalFile FindId(ulong ulId)
        {
            lock (_objLock)
            {
                PhysicalFile pfResult = null;
                _dictFiles.TryGetValue(ulId, out pfResult);

                return pfResult;
            }
        }

        internal void RefreshBlock(IEnumerable<PhysicalFile> pfcFiles)
        {
            lock (_objLock)
            {
                foreach (PhysicalFile pfFile in pfcFiles)
                {
                    // Files that belong to another collection, or that _Clear detached, are
                    // skipped, so a stale batch cannot change this one.
                    if (Equals(pfFile.Owner, this))
                    {
                        // Refresh reads the disk through the owner's session. A file that is now
                        // missing is reported for deletion and dropped from both the list and the
                        // lookup, which keeps the two in step.
                        pfFile.Refresh();

                        if (pfFile.Exists())
                            _sessionParent._BGTPhysical_UpdateFile(pfFile);
                        else
                        {
                            _sessionParent._BGTPhysical_DeleteFile(pfFile);
                            _lstFiles.Remove(pfFile);
                            _dictFiles.Remove(pfFile.ID);
                        }
                    }
                }
            }
        }

        internal void _Clear()
        {
            lock (_objLock)
            {
                for (int index = 0; index < _lstFiles.Count; index++)
                {
                    PhysicalFile pfEntity = _lstFiles[index];
                    // Clearing the owner makes later RefreshBlock calls ignore these files and
                    // empties their DirectoryName; clearing RenameFile breaks their link to rename
                    // entries.
                    pfEntity.Owner = null;
                    pfEntity.RenameFile = null;
                }

                _lstFiles.Clear();
                _dictFiles.Clear();
            }
        }

        internal void _Add(PhysicalFile pfItem)
        {
            lock (_objLock)
            {
                pfItem.Owner = this;
                // IDs are never reused, even after _Clear; the counter is shared by every collection.
                pfItem.ID = System.Threading.Interlocked.Increment(ref _sUlNextFileId) - 1;

                // A newly added file starts with no rename entry; the RenameFile constructor sets
                // it.
                pfItem.RenameFile = null;

                _lstFiles.Add(pfItem);
                _dictFiles.Add(pfItem.ID, pfItem);
            }
        }
    }
}
