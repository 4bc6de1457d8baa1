/*
 * Service contract over the open document windows: a read-only list and an int change count, a
 * file-list operation that takes a calling main window and returns an int, and bulk refresh and
 * close.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using FileWrangler.WPFGUI.WindowView.Main;
using FileWrangler.WPFGUI.WindowView.Main.Interface;

using WelmeLio.Core.Architecture.Interface;


namespace FileWrangler.WPFGUI.Contract
{
    public interface IFileWranglerWindowManagerService : IService
    {
        ReadOnlyCollection<IDocumentContainer> OpenWindows { get; }
        int OpenWindowChangeCount { get; }

        int ProcessFileList(IEnumerable<String> astrFiles, WindowMainModel windowCaller);

        void RefreshWindowLists();
        void CloseAllWindows();
    }
}
