/*
 * Tracks the rename planned for one PhysicalFile: the proposed name, whether the entry is marked,
 * and a cached Status that reflects name changes and clashes with other entries. Each entry is
 * registered in the session's Conflicts under a key made of the local directory plus the proposed
 * name, and that registration is moved whenever the proposed name changes. Setters flag the state,
 * the final name and its length as stale, and the getters recompute them on the next read. NewName
 * adds a version suffix when the state is Changed_Resolve.
 */
using System;
using System.IO;
using System.Text;
using FileWrangler.Engine.RenameRules;

namespace FileWrangler.Engine.Operation.Model
{
    public class
        RenameFile
    {
        private RenameFileCollection _rfcOwner;
        private readonly PhysicalFile _pfActualFile;

        private int _intIndex = -1;

        /// <summary>
        /// _strRenamedName is the proposed name as set, _strNewName is the name actually reported
        /// (it may carry a version suffix), and _strNewLocalPath caches the conflict key; null
        /// means not yet computed.
        /// </summary>
        private String _strNewLocalPath, _strNewName, _strRenamedName;

        private object _objTag;

        private System.Exception _expLastError;

        private Boolean _bMarked = true, _bUpdateState = true;
        private Status _sttNewNameState;
        private Int32 _intNewNameLength = -1;

        /// <summary>
        /// Count is not a state: it follows the seven real members and equals 7.
        /// </summary>
        public enum Status
        {
            SameName,
            Changed,
            Changed_Single,
            Changed_Resolve,
            Changed_Conflict,
            Renamed,
            Renamed_Error,
            Count
        }

        internal RenameFile(RenameFileCollection rfcOwner, int intIndex, PhysicalFile pfSource)
        {
            _rfcOwner = rfcOwner;
            _intIndex = intIndex;

            _pfActualFile = pfSource;

            _strRenamedName = _pfActualFile.FileName;
            _strNewLocalPath = null;

            // Links the physical file back to this entry, replacing the null that
            // PhysicalFileCollection._Add set.
            pfSource.RenameFile = this;
        }

        public UInt64 ID { get { return _pfActualFile.ID; } }
        /// <summary>
        /// Renumbers any pending entries first, because removals from the collection shift
        /// positions without updating the stored indexes.
        /// </summary>
        public Int32 Index { get { _rfcOwner._IndexesCheck(); return _intIndex; } }

        public PhysicalFile Physical { get { return _pfActualFile; } }

        public string CurrentName
        {
            get { return _pfActualFile.FileName; }
            set
            {
                if (!Equals(_pfActualFile.FileName, value))
                {
                    string strNewPath = _pfActualFile.DirectoryName + value;
                    // Renames on disk within the same directory, then has the session reapply the
                    // rule to this entry alone.
                    _pfActualFile.MoveTo(strNewPath);

                    _FileRenamed(true);
                }
            }
        }

        public String NewName
        {
            get
            {
                if (_strNewName == null)
                {
                    if (NewNameState == Status.Changed_Resolve)
                    {
                        // The entry's position among those that share its key picks the version;
                        // for example, index 1 turns "photo.jpg" into "photo_v2.jpg". An entry
                        // that is not found keeps the plain name.
                        int intVersion = _rfcOwner.Session.Conflicts.IndexOf(_NewLocalPath, this);
                        if (intVersion != -1)
                            _strNewName = MakeVersionedName(_strRenamedName, intVersion + 1);
                        else
                            _strNewName = _strRenamedName;
                    }
                    else
                        _strNewName = _strRenamedName;
                }

                return _strNewName;
            }
            set
            {
                if (!Equals(_strRenamedName, value))
                {
                    // The old key must be removed before the cached key is cleared, or the entry
                    // would stay registered under its former name.
                    _rfcOwner.Session.Conflicts.RemoveFile(_NewLocalPath, this);
                    _strRenamedName = value;
                    _strNewName = null;
                    _strNewLocalPath = null;
                    _intNewNameLength = -1;
                    _rfcOwner.Session.Conflicts.AddFile(_NewLocalPath, this);

                    _bUpdateState = true;
                }
            }
        }

        public Boolean Marked
        {
            get { return _bMarked; }
            set
            {
                if (!Equals(_bMarked, value))
                {
                    _bMarked = value;

                    // Marking changes how many marked entries share the key, so their states are
                    // refreshed before the counts are reset.
                    _rfcOwner.Session.Conflicts.UpdateConflictFileStates(_NewLocalPath);

                    _bUpdateState = true;

                    UpdateCount_Rename();
                }
            }
        }

        public Status NewNameState
        {
            get
            {
                if (_bUpdateState)
                {
                    _sttNewNameState = _GetNewNameState(true);
                    _bUpdateState = false;
                }

                return _sttNewNameState;
            }
            internal set
            {
                if (!Equals(_sttNewNameState, value))
                {
                    _sttNewNameState = value;

                    if (_sttNewNameState != Status.Renamed_Error)
                        _expLastError = null;
                }
            }
        }

        public Int32 NewNameLength
        {
            get
            {
                if (_intNewNameLength == -1)
                    _intNewNameLength = (_pfActualFile.DirectoryName + NewName).Length;

                return _intNewNameLength;
            }
        }

        public object Tag { get { return _objTag; } set { _objTag = value; } }

        public System.Exception LastError { get { return _expLastError; } }

        private String _NewLocalPath { get { if (_strNewLocalPath == null) _strNewLocalPath = _pfActualFile.LocalPath + _strRenamedName; return _strNewLocalPath; } }

        public Boolean WillChange()
        {
            // && binds tighter than ||, so a conflicting entry counts as changing only when the
            // session resolves conflicts.
            return NewNameState == Status.Changed ||
                   NewNameState == Status.Changed_Single ||
                   NewNameState == Status.Changed_Resolve ||
                   NewNameState == Status.Changed_Conflict && _Owner.Session.ResolveConflicts;
        }

        internal Int32 _Index { get { return _intIndex; } set { _intIndex = value; } }

        internal void _FileRenamed(Boolean bManual)
        {
            if (bManual)
            {
                _rfcOwner.Session.ApplyRuleDirectSingle(this);
                _bUpdateState = true;
            }
            else
                NewNameState = Status.Renamed;
        }

        internal void _UpdateNewNameState()
        {
            _bUpdateState = true;
            _strNewName = null;
            _intNewNameLength = -1;
        }

        internal Status _GetNewNameState(Boolean bConflict)
        {
            Status fnsResult = Status.SameName;

            // The comparison is ordinal, so a change of letter case alone counts as Changed.
            if (String.CompareOrdinal(_strRenamedName, _pfActualFile.FileName) != 0)
            {
                fnsResult = Status.Changed;

                Int32 intCount, intMarked;
                // When Conflicts reports a clash for the key, a marked entry with intMarked equal
                // to 1 becomes Changed_Single. With a larger count it becomes Changed_Resolve only
                // if the session resolves conflicts. An unmarked entry stays Changed_Conflict.
                if (bConflict && _rfcOwner.Session.Conflicts.CountMarked(_NewLocalPath, out intCount, out intMarked))
                {
                    fnsResult = Status.Changed_Conflict;

                    if (Marked)
                    {
                        if (intMarked == 1)
                            fnsResult = Status.Changed_Single;
                        else
                        {
                            if (_Owner.Session.ResolveConflicts)
                                fnsResult = Status.Changed_Resolve;
                        }
                    }
                }
            }

            return fnsResult;
        }

        internal RenameFileCollection _Owner { get { return _rfcOwner; } set { _rfcOwner = value; } }

        #region helper methods

        private void UpdateCount_Rename()
        {
            _rfcOwner._ResetMarkCount();

            _rfcOwner.Session.OnRenameFilesChanged();
        }

        /// <summary>
        /// Inserts "_v" and the number before the last extension only; for example, ("a.tar.gz", 3)
        /// gives "a.tar_v3.gz".
        /// </summary>
        private string MakeVersionedName(string fileName, int fileIndex)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(System.IO.Path.GetFileNameWithoutExtension(fileName));
            sb.Append("_v");
            sb.Append(fileIndex);
            sb.Append(System.IO.Path.GetExtension(fileName));
            return sb.ToString();
        }

        #endregion
    }
}
