/*
 * Holds the display items of a rename list and keeps each one linked to it. Adding an item sets
 * its owner and stores the item in its source file's Tag; removing or clearing undoes both, which
 * also releases the item's icons. The collection owns the icon cache and the status image name
 * table that items read through their owner.
 */
using System;

using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection.Interface;

using FileWrangler.Engine.Operation.Model;

namespace FileWrangler.WPFGUI.WindowView.Progress.Model
{
    public class RenameListViewCollection: BoundCollection<RenameListView>
    {
        private readonly IconCache _fiIcons;

        /// <summary>
        /// One entry per status value, seven in all, with an empty first entry.
        /// </summary>
        private readonly string[] _aimgState;

        public RenameListViewCollection()
        {
            _fiIcons = new IconCache(false);
            _aimgState = new string[]
            {
                string.Empty,
                "file-rename-small",
                "file-name-flag-green-filled-small",
                "file-name-flag-green-filled-small",
                "file-name-flag-red-filled-small",
                "file-copy-1-emoticon-green-small",
                "file-copy-1-emoticon-sad-filled-small"
            };
        }

        public bool IsIndexInRange(int index)
        {
            // Grid lookups call this before indexing; negative indexes and Count itself are both
            // out of range.
            return index >= 0 && index < Count;
        }

        protected override void OnItemAdded(RenameListView item)
        {
            item._Owner = this;
            item.CurrentFile.Tag = item;
            base.OnItemAdded(item);
        }

        protected override void OnItemRemoving(RenameListView item)
        {
            item._Owner = null;
            item.CurrentFile.Tag = null;
            base.OnItemRemoving(item);
        }

        protected override void OnListClearing()
        {
            // Each item is detached before the base class clears the list, while the items can
            // still be reached by index.
            for (int i = 0; i < Count; i++)
            {
                this[i]._Owner = null;
                this[i].CurrentFile.Tag = null;
            }
            base.OnListClearing();
        }

        internal string _GetStatusImage(RenameFile.Status stsFetch)
        {
            // A status whose integer value is outside 0 to 6 throws IndexOutOfRangeException.
            return _aimgState[(int)stsFetch];
        }
        internal IIconReference _GetFileIcon(string strFileName)
        {
            return _fiIcons.OpenFileIcon(strFileName);
        }
        internal IIconReference _GetFolderIcon()
        {
            return _fiIcons.OpenSystemIcon_FolderClosed();
        }
    }
}
