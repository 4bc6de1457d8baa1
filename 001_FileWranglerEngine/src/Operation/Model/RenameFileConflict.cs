/*
 * Tracks which rename files target each new file name, to detect names claimed by more than one
 * file. AddFile and RemoveFile keep a running count of names with two or more claimants and stamp
 * LastTotalChange whenever that count moves. The other methods query a name's group or ask its
 * files to refresh their name state. Names are compared ordinally, so case matters, and null or
 * empty names are ignored everywhere.
 */
namespace FileWrangler.Engine.Operation.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class RenameFileConflict
    {
        #region Fields

        /// <summary>
        /// Entries may be null, and the same RenameFile added twice fills two entries.
        /// </summary>
        private readonly Dictionary<string, List<RenameFile>> _dictConflict = new Dictionary<string, List<RenameFile>>(StringComparer.Ordinal);

        private int _intTotalConflicts;

        private DateTime _dtLastTotalChange = DateTime.Now;

        #endregion

        #region Properties

        public int TotalConflicts
        {
            get { return _intTotalConflicts; }
        }

        public DateTime LastTotalChange
        {
            get { return _dtLastTotalChange; }
        }

        #endregion

        /// <summary>
        /// Returns true when the name is now shared. Example: the first file for "a.txt" gives a
        /// count of 1 and false. The second gives 2, raises TotalConflicts by one and returns true.
        /// A third returns true without changing the total.
        /// </summary>
        public bool AddFile(string strFileName, RenameFile renameFile)
        {
            List<RenameFile> lstFiles;

            if (string.IsNullOrEmpty(strFileName))
            {
                return false;
            }

            if (!_dictConflict.TryGetValue(strFileName, out lstFiles))
            {
                lstFiles = new List<RenameFile>();

                _dictConflict.Add(strFileName, lstFiles);
            }

            lstFiles.Add(renameFile);

            if (lstFiles.Count == 2)
            {
                _intTotalConflicts++;
                _dtLastTotalChange = DateTime.Now;
            }

            return lstFiles.Count > 1;
        }

        public void RemoveFile(string strFileName, RenameFile renameFile)
        {
            List<RenameFile> lstFiles;

            if (string.IsNullOrEmpty(strFileName))
            {
                return;
            }

            if (_dictConflict.TryGetValue(strFileName, out lstFiles))
            {
                // Dropping from two files to one ends that conflict; a group that was larger, or
                // that did not hold the file, stays counted.
                if (lstFiles.Remove(renameFile) && lstFiles.Count == 1)
                {
                    _intTotalConflicts--;
                    _dtLastTotalChange = DateTime.Now;
                }

                if (lstFiles.Count < 1)
                {
                    _dictConflict.Remove(strFileName);
                }
            }
        }

        /// <summary>
        /// Calls _UpdateNewNameState on each non-null file in the group, so every member
        /// re-evaluates its new name after the group changes.
        /// </summary>
        public void UpdateConflictFileStates(string strFileName)
        {
            List<RenameFile> lstFiles;

            if (string.IsNullOrEmpty(strFileName))
            {
                return;
            }

            if (_dictConflict.TryGetValue(strFileName, out lstFiles))
            {
                foreach (RenameFile file in lstFiles
                                                .Where((RenameFile file) => file != null))
                {
                    file._UpdateNewNameState();
                }
            }
        }

        public int CountFile(string strFileName)
        {
            List<RenameFile> lstFiles;

            int intCount = 0;

            if (string.IsNullOrEmpty(strFileName))
            {
                return 0;
            }

            if (_dictConflict.TryGetValue(strFileName, out lstFiles))
            {
                intCount = lstFiles.Count;
            }

            return intCount;
        }

        /// <summary>
        /// fileCount and markedCount are filled whenever the name has a group, but the result is
        /// true only when the group holds more than one entry. For example, three files with two
        /// marked give 3, 2 and true.
        /// </summary>
        public bool CountMarked(string strFileName, out int fileCount, out int markedCount)
        {
            List<RenameFile> lstFiles;

            fileCount = 0;
            markedCount = 0;

            if (string.IsNullOrEmpty(strFileName))
            {
                return false;
            }

            if (_dictConflict.TryGetValue(strFileName, out lstFiles))
            {
                fileCount = lstFiles.Count;

                // A physical file registered without a rename file (null) stays where it is, so it
                // always counts as marked.
                markedCount = lstFiles
                                .Count((RenameFile file) => file == null || file.Marked);

                return fileCount > 1;
            }

            return false;
        }

        /// <summary>
        /// Returns -1 when the name is empty, has no group, or its group lacks the file.
        /// </summary>
        public int IndexOf(string strFileName, RenameFile renameFile)
        {
            List<RenameFile> lstFiles;

            if (string.IsNullOrEmpty(strFileName))
            {
                return -1;
            }

            if (_dictConflict.TryGetValue(strFileName, out lstFiles))
            {
                return lstFiles.IndexOf(renameFile);
            }

            return -1;
        }

        /// <summary>
        /// Clears the groups and their count; LastTotalChange records the change.
        /// </summary>
        public void Clear()
        {
            _dictConflict.Clear();
            _intTotalConflicts = 0;
            _dtLastTotalChange = DateTime.Now;
        }

        /// <summary>
        /// One line per name with its entry count, tab separated, including names that have a
        /// single entry.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbSB = new StringBuilder();

            foreach (KeyValuePair<string, List<RenameFile>> item in _dictConflict)
            {
                sbSB.Append(item.Key);
                sbSB.Append("\t");
                sbSB.Append(item.Value.Count);
                sbSB.AppendLine();
            }

            return sbSB.ToString();
        }
    }
}
