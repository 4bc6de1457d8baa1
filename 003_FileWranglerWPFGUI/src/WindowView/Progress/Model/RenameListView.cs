/*
 * Wraps one rename job for display, exposing its source file's current and new names, rename
 * status and last error to the grid. Icons are fetched lazily from the owning collection's icon
 * cache on first read and then kept. The item must therefore belong to a RenameListViewCollection
 * before any icon or status image is read. Removing it from the collection clears the owner, which
 * releases both icon references.
 */
using System;
using WelmeLio.Core.TextTable.Interface;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection.Interface;

using System.Windows.Media;
using FileWrangler.Engine.Operation.Model;

namespace FileWrangler.WPFGUI.WindowView.Progress.Model
{
    public class RenameListView
    {
        private RenameListViewCollection _flvcOwner;

        private readonly RenameJob _renameJob;

        private IIconReference _ihFileCurrent;
        private IIconReference _ihFileNew;

        public RenameListView(RenameJob fsiSource)
        {
            _renameJob = fsiSource;
        }

        /// <summary>
        /// Every other member reads through this source file, so name changes on it show up in the
        /// name properties straight away.
        /// </summary>
        public RenameFile CurrentFile { get => _renameJob.Source; }

        public ImageSource CurrentIcon
        {
            get
            {
                if (_ihFileCurrent == null)
                {
                    // Files get an icon looked up by their current name; anything else gets the
                    // closed-folder icon.
                    if (CurrentFile.Physical.IsFile())
                    {
                        _ihFileCurrent = _flvcOwner._GetFileIcon(CurrentFile.CurrentName);
                    }
                    else
                    {
                        _ihFileCurrent = _flvcOwner._GetFolderIcon();
                    }
                }
                // Null when the cache gave back no reference.
                return _ihFileCurrent?.Image;
            }
        }
        public string CurrentName { get => CurrentFile.CurrentName; set => CurrentFile.CurrentName = value; }

        public ImageSource NewIcon
        {
            get
            {
                if (_ihFileNew == null)
                {
                    if (CurrentFile.Physical.IsFile())
                    {
                        // Looked up by the new name and kept after the first read, so a later
                        // change to NewName does not replace the icon.
                        _ihFileNew = _flvcOwner._GetFileIcon(CurrentFile.NewName);
                    }
                    else
                    {
                        _ihFileNew = _flvcOwner._GetFolderIcon();
                    }
                }
                return _ihFileNew?.Image;
            }
        }
        public string NewName => CurrentFile.NewName;

        /// <summary>
        /// The status's integer value indexes the owner's image name table.
        /// </summary>
        public string NewNameStateImageName { get => _flvcOwner._GetStatusImage(CurrentFile.NewNameState); }

        public RenameFile.Status NewNameState { get => CurrentFile.NewNameState; }

        public Exception LastError { get => CurrentFile.LastError; }

        internal RenameListViewCollection _Owner
        {
            get => _flvcOwner;
            set
            {
                _flvcOwner = value;
                // Detaching disposes and clears both icon references, so after reattaching the
                // next read fetches new ones.
                if (_flvcOwner == null)
                {
                    _ihFileCurrent?.Dispose();
                    _ihFileCurrent = null;
                    _ihFileNew?.Dispose();
                    _ihFileNew = null;
                }
            }
        }
    }
}
