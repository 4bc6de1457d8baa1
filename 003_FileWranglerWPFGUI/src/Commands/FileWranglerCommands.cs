/*
 * Holds the main window's routed commands as static fields that the static constructor fills in
 * one pass. Each one gets a display name, its owner type, an image resource key and help text.
 * CommandMacros collects these fields through
 * CommandHelper.GetCommands(typeof(FileWranglerCommands)), merges them with the standard and
 * rule-set commands, and keys the result by Name. A name that repeats one in any of those sets
 * therefore makes that ToDictionary call throw. GestureMacros.SetDefault binds default keys to
 * five of these commands by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.WPFGUI.Command.Extentions;
using WelmeLio.Core.WPFGUI.Command.Model;

namespace FileWrangler.WPFGUI.Commands
{
    public static class FileWranglerCommands
    {
        /// <summary>
        /// C# runs this constructor once, before the first read of any field below, so each field
        /// already holds its command when other code first reads it.
        /// </summary>
        static FileWranglerCommands()
        {
            // The default gesture Ctrl+O comes from GestureMacros.SetDefault. The image key is
            // shared with FileActionOpenFolders; only names key the command lookup, so image keys
            // may repeat.
            LocationOpen = new RoutedRPSCommand("Open Location", typeof(FileWranglerCommands))
            {
                ImageResource = "folder-open-filled",
                HelpText = "Select and open a new root location for file Renaming."
            };

            // LocationCopy and LocationPaste get no default gesture. Their name strings differ
            // from the standard Copy and Paste commands listed in LocalCommandHelper, which keeps
            // the merged, name-keyed lookup free of clashes.
            LocationCopy = new RoutedRPSCommand("Copy Location", typeof(FileWranglerCommands))
            {
                ImageResource = "clipboard-copy",
                HelpText = "Copy the current root location."
            };

            LocationPaste = new RoutedRPSCommand("Paste Location", typeof(FileWranglerCommands))
            {
                ImageResource = "clipboard-paste",
                HelpText = "Paste a new root location from the clipboard."
            };

            // The three auto-size commands share one image key. Only AutoSizeColumnWidth has a
            // default gesture: F7 with no modifier, which is in the function-key class that
            // LocalCommandHelper.IsValid allows without a modifier.
            AutoSizeColumnWidth = new RoutedRPSCommand("Auto Size Column Width", typeof(FileWranglerCommands))
            {
                ImageResource = "cell-size-width",
                HelpText = "Size the file table columns to the visible content."
            };

            AutoSizeAfterRename = new RoutedRPSCommand("Auto Size - After Rename", typeof(FileWranglerCommands))
            {
                ImageResource = "cell-size-width",
                HelpText = "Automatically size the file table columns after names are updated."
            };

            AutoSizeAfterRefresh = new RoutedRPSCommand("Auto Size - After Refresh", typeof(FileWranglerCommands))
            {
                ImageResource = "cell-size-width",
                HelpText = "Automatically size the file table columns after a file refresh."
            };

            // The three file-mark mode commands differ here only in name, image and help text.
            // What each mode does is left to whatever handles the command.
            FileMarkManual = new RoutedRPSCommand("File Mark - Manual", typeof(FileWranglerCommands))
            {
                ImageResource = "list-fingerprint",
                HelpText = "Set the file mark mode to manual."
            };

            FileMarkChanged = new RoutedRPSCommand("File Mark - Changed", typeof(FileWranglerCommands))
            {
                ImageResource = "list-edit",
                HelpText = "Set the file mark mode to mark any files that will be renamed."
            };

            FileMarkSelected = new RoutedRPSCommand("File Mark - Selected", typeof(FileWranglerCommands))
            {
                ImageResource = "list-text-box",
                HelpText = "Set the file mark mode to match the selected rows."
            };

            // The five File List mark and unmark commands carry empty image and help strings, so
            // any UI that shows them gets no icon key or help text from here.
            FileListMarkAll = new RoutedRPSCommand("File List - Mark All", typeof(FileWranglerCommands))
            {
                ImageResource = String.Empty,
                HelpText = String.Empty
            };

            FileListUnmarkAll = new RoutedRPSCommand("File List - Unmark All", typeof(FileWranglerCommands))
            {
                ImageResource = String.Empty,
                HelpText = String.Empty
            };

            FileListMarkSelected = new RoutedRPSCommand("File List - Mark Selected", typeof(FileWranglerCommands))
            {
                ImageResource = String.Empty,
                HelpText = String.Empty
            };

            FileListUnmarkSelected = new RoutedRPSCommand("File List - Unmark Selected", typeof(FileWranglerCommands))
            {
                ImageResource = String.Empty,
                HelpText = String.Empty
            };

            FileListMarkChanged = new RoutedRPSCommand("File List - Mark Changed", typeof(FileWranglerCommands))
            {
                ImageResource = String.Empty,
                HelpText = String.Empty
            };

            // Select All gets Ctrl+A by default and Select None gets no default gesture. Both set
            // an image but have empty help text.
            FileListSelectAll = new RoutedRPSCommand("File List - Select All", typeof(FileWranglerCommands))
            {
                ImageResource = "select-all",
                HelpText = String.Empty
            };

            FileListSelectNone = new RoutedRPSCommand("File List - Select None", typeof(FileWranglerCommands))
            {
                ImageResource = "select-none",
                HelpText = String.Empty
            };

            // F5 with no modifier is the default gesture, allowed by IsValid because it is a
            // function key.
            FileListRefresh = new RoutedRPSCommand("File List - Refresh", typeof(FileWranglerCommands))
            {
                ImageResource = "symbol-refresh",
                HelpText = "Refresh the current list of files."
            };

            FileListCopyNames = new RoutedRPSCommand("File List - Copy Names", typeof(FileWranglerCommands))
            {
                ImageResource = "clipboard-copy-note",
                HelpText = "Copy the currently selected file(s) names."
            };

            // The six File Action commands act on the current selection according to their help
            // text, and none of them has a default gesture.
            FileActionOpenFiles = new RoutedRPSCommand("File Action - Open File", typeof(FileWranglerCommands))
            {
                ImageResource = "open-filled",
                HelpText = "Open the currently selected file."
            };

            FileActionOpenFolders = new RoutedRPSCommand("Folder Action - Open Folder", typeof(FileWranglerCommands))
            {
                ImageResource = "folder-open-filled",
                HelpText = "Open the currently selected folder."
            };

            FileActionRename = new RoutedRPSCommand("File Action - Rename", typeof(FileWranglerCommands))
            {
                ImageResource = "rename",
                HelpText = "Manually Rename the currently selected file."
            };

            FileActionDelete = new RoutedRPSCommand("File Action - Delete", typeof(FileWranglerCommands))
            {
                ImageResource = "trash",
                HelpText = "Move the currently selected file(s) to the Recycle bin."
            };

            FileActionMove = new RoutedRPSCommand("File Action - Move", typeof(FileWranglerCommands))
            {
                ImageResource = "file-move-1",
                HelpText = "Move the currently selected file(s) to a new location."
            };

            FileActionCopy = new RoutedRPSCommand("File Action - Copy", typeof(FileWranglerCommands))
            {
                ImageResource = "clipboard-copy",
                HelpText = "Copy the currently selected file(s)."
            };

            // MessageBarClose is the only command in this class whose initializer leaves
            // ImageResource unassigned, so it keeps whatever value RoutedRPSCommand starts with.
            MessageBarClose = new RoutedRPSCommand("Close Current Message", typeof(FileWranglerCommands))
            {
                HelpText = "Close the current message displayed in the message bar."
            };

            // ShowRename and OperationStart both describe starting a rename. Only OperationStart
            // has a default gesture, Ctrl+R.
            ShowRename = new RoutedRPSCommand("Start Renaming", typeof(FileWranglerCommands))
            {
                ImageResource = "execute",
                HelpText = "Start a Rename operation."
            };

            OperationStart = new RoutedRPSCommand("Start Operation", typeof(FileWranglerCommands))
            {
                ImageResource = "action-play-filled",
                HelpText = "Execute a Rename operation."
            };

            // OperationStop has no default gesture.
            OperationStop = new RoutedRPSCommand("Stop Operation", typeof(FileWranglerCommands))
            {
                ImageResource = "action-play-stop-filled",
                HelpText = "Stop a currently running Rename operation."
            };
        }

        #region Commands List

        /// <summary>
        /// These fields are declared here but assigned only in the static constructor above. A new
        /// command needs both a field and a matching assignment, or the field stays null.
        /// </summary>
        public static RoutedRPSCommand LocationOpen;
        public static RoutedRPSCommand LocationCopy;
        public static RoutedRPSCommand LocationPaste;

        public static RoutedRPSCommand AutoSizeColumnWidth;
        public static RoutedRPSCommand AutoSizeAfterRename;
        public static RoutedRPSCommand AutoSizeAfterRefresh;

        public static RoutedRPSCommand FileMarkManual;
        public static RoutedRPSCommand FileMarkChanged;
        public static RoutedRPSCommand FileMarkSelected;

        public static RoutedRPSCommand FileListMarkAll;
        public static RoutedRPSCommand FileListUnmarkAll;
        public static RoutedRPSCommand FileListMarkSelected;
        public static RoutedRPSCommand FileListUnmarkSelected;
        public static RoutedRPSCommand FileListMarkChanged;

        public static RoutedRPSCommand FileListSelectAll;
        public static RoutedRPSCommand FileListSelectNone;
        public static RoutedRPSCommand FileListRefresh;
        public static RoutedRPSCommand FileListCopyNames;

        public static RoutedRPSCommand FileActionOpenFiles;
        public static RoutedRPSCommand FileActionOpenFolders;
        public static RoutedRPSCommand FileActionRename;
        public static RoutedRPSCommand FileActionDelete;
        public static RoutedRPSCommand FileActionMove;
        public static RoutedRPSCommand FileActionCopy;

        public static RoutedRPSCommand MessageBarClose;

        public static RoutedRPSCommand ShowRename;
        public static RoutedRPSCommand OperationStart;
        public static RoutedRPSCommand OperationStop;

        #endregion
    }
}
