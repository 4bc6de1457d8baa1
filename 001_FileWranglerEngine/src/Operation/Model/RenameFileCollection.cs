/*
 * Holds the session's rename entries in display order, with a lookup by physical file ID.
 * ChangeCount, MarkCount and RenameCount are cached, with -1 as the stale marker, and
 * _UpdateCounts rebuilds all three in one pass; the reset methods mark them stale. Removing an
 * entry does not renumber the rest at once. The lowest removed position is remembered, and
 * _IndexesCheck renumbers from there when RenameFile.Index is next read.
 */
using System;
using System.Collections.Generic;

namespace FileWrangler.Engine.Operation.Model
{
    public class
        RenameFileCollection
    {
        private readonly Session _sessionOwner;

        private readonly List<RenameFile> _lstFiles = new List<RenameFile>();
        private readonly Dictionary<UInt64, RenameFile> _dictFiles = new Dictionary<UInt64, RenameFile>();

        /// <summary>
        /// Int32.MaxValue means no renumbering is pending; any other value is the lowest position
        /// from which stored indexes may be stale.
        /// </summary>
        private int _intIndexUpdate = Int32.MaxValue;
        private int _intChangeCount = -1;
        private int _intMarkCount = -1;
        private int _intRenameCount = -1;

        internal RenameFileCollection(Session rsOwner)
        {
            _sessionOwner = rsOwner;
        }

        public Session Session { get { return _sessionOwner; } }

        public Int32 Count { get { return _lstFiles.Count; } }
        public Int32 ChangeCount { get { if (_intChangeCount < 0) _UpdateCounts(); return _intChangeCount; } }
        public Int32 MarkCount { get { if (_intMarkCount < 0) _UpdateCounts(); return _intMarkCount; } }
        public Int32 RenameCount { get { if (_intRenameCount < 0) _UpdateCounts(); return _intRenameCount; } }

        internal String _RootDirectory { get { return _sessionOwner.PhysicalFiles.RootDirectory; } }

        public RenameFile this[Int32 intIndex] { get { return _lstFiles[intIndex]; } }

        public bool IsIndexInRange(int index)
        {
            return index >= 0 && index < _lstFiles.Count;
        }

        public RenameFile FindID(UInt64 ulID)
        {
            RenameFile rfResult = null;
            _dictFiles.TryGetValue(ulID, out rfResult);

            return rfResult;
        }

        public void MarkFiles(Func<RenameFile, Boolean> funcMark)
        {
            _sessionOwner.RenameFilesHold();

            for (int index = 0; index < Count; index++)
            {
                RenameFile rfItem = this[index];
                // Every entry gets the predicate's result, but the Marked setter acts only when
                // the value actually changes.
                rfItem.Marked = funcMark(rfItem);
            }

            _sessionOwner.RenameFilesRelease();
        }

        public void ClearMarked()
        {
            _sessionOwner.RenameFilesHold();

            for (int index = 0; index < Count; index++)
                this[index].Marked = false;

            // With nothing marked, no entry can be renamed, so the count is set directly.
            // MarkCount may still be stale and is rebuilt on its next read.
            _intRenameCount = 0;

            _sessionOwner.RenameFilesRelease();
        }

        internal RenameFile[] _GetFileArray()
        {
            return _lstFiles.ToArray();
        }

        internal void _Clear()
        {
            _lstFiles.Clear();
            _dictFiles.Clear();

            _intIndexUpdate = Int32.MaxValue;

            // The mark count is recomputed on its next read, as the new entries arrive marked.
            _intMarkCount = -1;
            _intChangeCount = 0;
            _intRenameCount = 0;
        }

        internal RenameFile _Add(PhysicalFile pfNew)
        {
            // The new entry takes the next position, so no renumbering is needed. The physical
            // file's ID must not already be present, or Dictionary.Add throws.
            RenameFile rfResult = new RenameFile(this, _lstFiles.Count, pfNew);

            _lstFiles.Add(rfResult);
            _dictFiles.Add(pfNew.ID, rfResult);

            return rfResult;
        }

        internal RenameFile _Update(PhysicalFile pfUpdate)
        {
            // Changes nothing; it only finds the entry that belongs to the physical file, or
            // returns null.
            return FindID(pfUpdate.ID);
        }

        internal RenameFile _Remove(PhysicalFile pfRemove)
        {
            RenameFile rfResult = FindID(pfRemove.ID);
            if (rfResult != null)
            {
                // Example: removing position 3 of 10 records 3, and the next Index read renumbers
                // positions 3 to 8 of the remaining nine. Further removals keep the lowest
                // recorded position.
                _Indexes_MarkUpdate(rfResult._Index);

                _lstFiles.Remove(rfResult);
                _dictFiles.Remove(pfRemove.ID);
            }

            return rfResult;
        }

        internal void _UpdateNewNameStates()
        {
            for (int index = 0; index < _lstFiles.Count; index++)
                _lstFiles[index]._UpdateNewNameState();
        }

        internal void _ResetChangeCount()
        {
            _intChangeCount = -1;
            _intRenameCount = -1;
        }

        internal void _ResetMarkCount()
        {
            _intMarkCount = -1;
            _intRenameCount = -1;
        }

        private void _UpdateCounts()
        {
            // A single pass counts entries that will change, entries that are marked, and entries
            // that are both; the last of these is RenameCount.
            _intChangeCount = 0;
            _intMarkCount = 0;
            _intRenameCount = 0;

            Boolean bChange, bMarked;
            foreach (RenameFile rnItem in _lstFiles)
            {
                bChange = rnItem.WillChange();
                bMarked = rnItem.Marked;

                if (bChange)
                    _intChangeCount++;
                if (bMarked)
                    _intMarkCount++;
                if(bChange && bMarked)
                    _intRenameCount++;
            }
        }

        internal void _IndexesCheck()
        {
            if (_intIndexUpdate == Int32.MaxValue)
                return;

            for (int index = _intIndexUpdate; index < _lstFiles.Count; index++)
                _lstFiles[index]._Index = index;

            _intIndexUpdate = Int32.MaxValue;
        }

        private void _Indexes_MarkUpdate(Int32 intIndex)
        {
            _intIndexUpdate = Math.Min(_intIndexUpdate, intIndex);
        }
    }
}
