/*
 * Tracks the main windows and routes files passed to the application to them. ProcessFileList
 * parses the given paths into shortcuts and a rule set. It reuses a window already showing a
 * shortcut's folder, or the calling window, and opens a new window only when neither is available.
 * The window list is rebuilt from the view manager only when its change counter moves. The view
 * manager is looked up in InitialiseApplication and released in CloseApplication, so OpenWindows
 * and the window helpers depend on that span. Closing and refreshing are queued on the dispatcher
 * rather than run at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using FileWrangler.WPFGUI.Contract;
using FileWrangler.WPFGUI.StartMethod;
using FileWrangler.WPFGUI.WindowView.Main;
using FileWrangler.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Service;

namespace FileWrangler.WPFGUI.Services;

public class FileWranglerWindowManagerService : IFileWranglerWindowManagerService
{
    private readonly List<IDocumentContainer> _openWindows =
        new List<IDocumentContainer>();

    /// <summary>
    /// Holds the view-manager ChangeCount that the cached list was last built from; it is -1 before
    /// any build.
    /// </summary>
    private int _lastOpenWindowVersion = -1;

    private IViewManagerService? _viewManager;

    /// <summary>
    /// Read-only wrapper over _openWindows, created in InitialiseApplication and null until then.
    /// Because it wraps the same list, later rebuilds show through collections handed out earlier.
    /// </summary>
    private ReadOnlyCollection<IDocumentContainer> _openWindowsView = null!;

    public ReadOnlyCollection<IDocumentContainer> OpenWindows
    {
        get {
            if (_viewManager != null)
            {
                // The list is rebuilt only when the view manager reports changes since the last
                // build, so a read does not walk every view each time.
                if (_viewManager.ChangeCount != _lastOpenWindowVersion)
                {
                    _lastOpenWindowVersion = _viewManager.ChangeCount;
                    _openWindows.Clear();
                    _openWindows.AddRange(
                        _viewManager.IterateViewModels<IDocumentContainer>());
                }
            }

            return _openWindowsView;
        }
    }

    public int OpenWindowChangeCount
    { get => _viewManager?.ChangeCount ?? -1; }

    public int ProcessFileList(IEnumerable<string> astrFiles,
        WindowMainModel? windowCaller)
    {
        int intNewWindowCount = 0;
        FileListParser fileListParser = new FileListParser();

        foreach (string astrFile in astrFiles)
        {
            fileListParser.AddPath(astrFile);
        }

        foreach (ShortCut shortCut in fileListParser.GetShortcuts())
        {
            WindowMainModel? mainForm = null;

            mainForm = this.FindRenameLocation(shortCut.DirectoryPath);

            // A match that is the caller, or no match at all, falls back to the caller. The caller
            // is then cleared, so it takes at most one shortcut. Example: with a caller and two
            // shortcuts to folders that no window shows, the first opens in the caller, the second
            // opens in a new window, and the method returns 1.
            if (mainForm is null || mainForm == windowCaller)
            {
                mainForm = windowCaller;
                windowCaller = null;
            }

            if (mainForm == null)
            {
                mainForm = _viewManager!.ShowView<WindowMainModel>()!;
                // Only windows created here are counted in the return value.
                intNewWindowCount++;
            }

            mainForm.OpenShortCut(shortCut);

            _viewManager!.ActivateView(mainForm);
        }

        // A rule set given with no folder or shortcut opens in the caller, else in a new window.
        if (fileListParser.Count == 0 && !string.IsNullOrEmpty(fileListParser.RuleSet))
        {
            WindowMainModel? mainForm = windowCaller;

            if (mainForm == null)
            {
                mainForm = _viewManager!.ShowView<WindowMainModel>()!;
                intNewWindowCount++;
            }

            // The rule-set path is passed as a FileInfo to the window's open command.
            mainForm.CommandRulesetOpen.Execute(new System.IO.FileInfo(fileListParser.RuleSet));
            _viewManager!.ActivateView(mainForm);
        }
        return intNewWindowCount;
    }

    /// <summary>
    /// Queued at Background priority on the UI dispatcher, so this returns before the work runs.
    /// </summary>
    public void RefreshWindowLists() =>
        Application.Current.Dispatcher.BeginInvoke(
            DispatcherPriority.Background, new Action(_RefreshWindowLists));


    private void _RefreshWindowLists()
    {
        if (_viewManager is null)
            return;

        foreach (IDocumentContainer window in
            _viewManager.IterateViewModels<IDocumentContainer>())
        {
        }
    }

    public void CloseAllWindows() =>
        Application.Current.Dispatcher.BeginInvoke(
            DispatcherPriority.Background, new Action(_CloseAllWindows));

    private void _CloseAllWindows()
    {
        if (_viewManager is null)
            return;

        // The list is copied first, so the loop is not affected if closing a view leads
        // OpenWindows to rebuild its shared list.
        foreach (IDocumentContainer window in OpenWindows.ToList())
        {
            _viewManager.CloseView<IDocumentContainer>(null, window);
        }
    }

    #region IScopeApplication

    void IScopeApplication.InitialiseApplication()
    {
        _viewManager = ApplicationInstance.Current.Services.Locate<IViewManagerService>();
        _openWindowsView = new ReadOnlyCollection<IDocumentContainer>(_openWindows);
    }

    void IScopeApplication.StartApplication()
    {
    }

    void IScopeApplication.CloseApplication(Exception? expError)
    {
        // From here on, OpenWindows stops refreshing, OpenWindowChangeCount returns -1 and the
        // queued helpers return without doing any work.
        _viewManager = null;
    }

    #endregion //IScopeApplication

    /// <summary>
    /// Returns the first window, in view-manager order, whose IsCurrentLocation accepts the path.
    /// Returns null when no window matches or the view manager has been released.
    /// </summary>
    private WindowMainModel? FindRenameLocation(string fileName)
    {
        if (_viewManager is null)
            return null;

        foreach (WindowMainModel window in
            _viewManager.IterateViewModels<WindowMainModel>())
        {
            if (window.IsCurrentLocation(fileName))
            {
                return window;
            }
        }
        return null;
    }

}
