/*
 * Represents one file or directory found under a collection's root, and caches its name, its
 * directory relative to that root, its scan depth, its size and its timestamps. Both constructors,
 * and every refresh or move, end in _UpdateS (System.IO) or _UpdateL (long-path API), which
 * recompute the same fields. Refresh and MoveTo choose between the two from the owner's
 * Session.LongFileNames. The full path is rebuilt on each use from the owner's RootDirectory plus
 * the stored local directory and name, so the owner must be set before Refresh or MoveTo is
 * called. A missing entry is recorded as DateTime.MinValue timestamps, which Exists reads.
 */
using System;
using System.IO;
using FileWrangler.Engine.Operation.FileTags;
using WelmeLio.Core.Text.Serialisation.Shared;
using WelmeLio.Windows.API.LongPath;

namespace FileWrangler.Engine.Operation.Model
{
    public class
        PhysicalFile
    {
        /// <summary>
        /// PhysicalFileCollection._Add sets this and its _Clear clears it; while it is null,
        /// DirectoryName, RootPath and FullPath return an empty string.
        /// </summary>
        private PhysicalFileCollection _mPfcOwner;
        private ulong _mUlId;

        private readonly bool _mBFile;
        /// <summary>
        /// _mStrLocalDirectoryName is the part of the path between the root and the name and keeps
        /// its trailing separator, so LocalFilePath and FullPath are plain concatenations.
        /// </summary>
        private string _mStrName, _mStrLocalDirectoryName;
        private readonly int _mIntDepth;

        private long? _mLnSize;
        private DateTime _mDtCreated;
        private DateTime _mDtLastAccessed;
        private DateTime _mDtLastModified;
        private FileDisposition _fdCategory = FileDisposition.Other;

        private TagValueCollection _tdcTagValues;

        private RenameFile _rfAssociated;
        private readonly object _mObjLock = new object();

        internal PhysicalFile(string strRootPath, int intDepth, FileSystemInfo fsiSource)
        {
            _mIntDepth = intDepth;
            // Only System.IO.FileInfo counts as a file. The flag is readonly, and _RefreshS and
            // _MoveToS use it later to choose which info type to build.
            _mBFile = fsiSource is System.IO.FileInfo;

            _UpdateS(strRootPath, fsiSource);
        }

        internal PhysicalFile(string strRootPath, int intDepth, WelmeLio.Windows.API.LongPath.FileInfo fsiSource)
        {
            _mIntDepth = intDepth;
            _mBFile = !fsiSource.IsDirectory();

            _UpdateL(strRootPath, fsiSource);
        }

        public ulong ID { get { return _mUlId; } internal set { _mUlId = value; } }
        public string FileName { get { return _mStrName; } }
        public string DirectoryName { get { if (_mPfcOwner != null) return _mPfcOwner.RootDirectory + _mStrLocalDirectoryName; return string.Empty; } }
        public string LocalPath { get { return _mStrLocalDirectoryName; } }
        public string LocalFilePath { get { return _mStrLocalDirectoryName + _mStrName; } }
        public int Depth { get { return _mIntDepth; } }

        public long? Size { get { return _mLnSize; } }
        public DateTime Created { get { return _mDtCreated; } }
        public DateTime LastAccessed { get { return _mDtLastAccessed; } }
        public DateTime LastModified { get { return _mDtLastModified; } }

        public FileDisposition FileCategory { get { return _fdCategory; } internal set { _fdCategory = value; } }

        /// <summary>
        /// Setting a different collection detaches the old one by clearing its Descriptors. An
        /// empty or null value leaves the field null, so readers never see an empty collection
        /// here.
        /// </summary>
        public TagValueCollection TagValues { get { lock (_mObjLock) return _tdcTagValues; } internal set { lock (_mObjLock) { if (!object.Equals(_tdcTagValues, value)) { if (_tdcTagValues != null) { _tdcTagValues.Descriptors = null; _tdcTagValues = null; } if (value != null && value.Count > 0) _tdcTagValues = value; } } } }

        public string GetFullPath()
        {
            return FullPath;
        }

        public Boolean IsFile()
        {
            return _mBFile;
        }

        /// <summary>
        /// True only when the last update found the entry on disk, because both update methods
        /// write DateTime.MinValue to the creation time when it is missing.
        /// </summary>
        public Boolean Exists()
        {
            return _mDtCreated > DateTime.MinValue;
        }

        /// <summary>
        /// Dereferences the owner's Session, so it needs an owner; afterwards Exists tells whether
        /// the entry is still on disk.
        /// </summary>
        public void Refresh()
        {
            if (_mPfcOwner.Session.LongFileNames)
                _RefreshL();
            else
                _RefreshS();
        }

        /// <summary>
        /// Moves the entry on disk first, then re-reads it at strDestPath, so the name, local
        /// directory and timestamps follow the new location. strDestPath must lie under
        /// RootDirectory, because the update slices the root prefix off it.
        /// </summary>
        public void MoveTo(String strDestPath)
        {
            if (_mPfcOwner.Session.LongFileNames)
                _MoveToL(strDestPath);
            else
                _MoveToS(strDestPath);
        }

        /// <summary>
        /// Under the lock, returns a new TagValueCollection built from the current one, or null
        /// when there are no tags.
        /// </summary>
        internal TagValueCollection GetTags()
        {
            lock (_mObjLock)
            {
                if (_tdcTagValues == null)
                    return null;
                return new TagValueCollection(_tdcTagValues);
            }
        }

        private string RootPath { get { if (_mPfcOwner != null) return _mPfcOwner.RootDirectory; return string.Empty; } }

        private string FullPath { get { if (_mPfcOwner != null) return _mPfcOwner.RootDirectory + _mStrLocalDirectoryName + _mStrName; return string.Empty; } }

        internal PhysicalFileCollection Owner { get { return _mPfcOwner; } set { _mPfcOwner = value; } }

        internal RenameFile RenameFile { get { return _rfAssociated; } set { _rfAssociated = value; } }


        private void _RefreshS()
        {
            // With the wrong info type, Exists would report false and the entry would be recorded
            // as missing.
            if (_mBFile)
                _UpdateS(RootPath, new System.IO.FileInfo(FullPath));
            else
                _UpdateS(RootPath, new DirectoryInfo(FullPath));
        }

        private void _MoveToS(string strDestPath)
        {
            if (_mBFile)
            {
                System.IO.File.Move(FullPath, strDestPath);
                _UpdateS(RootPath, new System.IO.FileInfo(strDestPath));
            }
            else
            {
                System.IO.Directory.Move(FullPath, strDestPath);
                _UpdateS(RootPath, new DirectoryInfo(strDestPath));
            }
        }

        private void _UpdateS(string strRootPath, FileSystemInfo fsiSource)
        {
            string strPath = fsiSource.FullName;

            _mStrName = fsiSource.Name;
            // Example: root "C:\Data\", FullName "C:\Data\sub\a.txt" and Name "a.txt" give
            // Substring(8, 17 - 8 - 5) = "sub\". An entry directly under the root gives an empty
            // string. FullName must start with the root.
            _mStrLocalDirectoryName = strPath.Substring(strRootPath.Length, strPath.Length - strRootPath.Length - _mStrName.Length);

            if (fsiSource.Exists)
            {
                _mLnSize = fsiSource is System.IO.FileInfo ? ((System.IO.FileInfo) fsiSource).Length : (long?) null;

                _mDtCreated = fsiSource.CreationTime;
                _mDtLastAccessed = fsiSource.LastAccessTime;
                _mDtLastModified = fsiSource.LastWriteTime;
            }
            else
            {
                _mLnSize = null;

                _mDtCreated = DateTime.MinValue;
                _mDtLastAccessed = DateTime.MinValue;
                _mDtLastModified = DateTime.MinValue;
            }
        }

        private void _RefreshL()
        {
            _UpdateL(RootPath, Common.GetFileInfo(FullPath));
        }

        private void _MoveToL(string strDestPath)
        {
            Common.Move(FullPath, strDestPath);
            _UpdateL(RootPath, Common.GetFileInfo(strDestPath));
        }

        private void _UpdateL(string strRootPath, WelmeLio.Windows.API.LongPath.FileInfo fsiSource)
        {
            // A long-path entry carries only a full FileName, so the name is taken from it and the
            // local directory is sliced out exactly as in _UpdateS.
            _mStrName = System.IO.Path.GetFileName(fsiSource.FileName);
            _mStrLocalDirectoryName = fsiSource.FileName.Substring(strRootPath.Length, fsiSource.FileName.Length - strRootPath.Length - _mStrName.Length);

            if (fsiSource.Exists)
            {
                _mLnSize = !fsiSource.IsDirectory() ? (long?)fsiSource.Size : null;

                _mDtCreated = fsiSource.CreationTime;
                _mDtLastAccessed = fsiSource.LastAccessTime;
                _mDtLastModified = fsiSource.LastWriteTime;
            }
            else
            {
                _mLnSize = null;

                _mDtCreated = DateTime.MinValue;
                _mDtLastAccessed = DateTime.MinValue;
                _mDtLastModified = DateTime.MinValue;
            }
        }
    }
}
