/*
 * Shows a message in the banner of the main window that is bound to a given WindowMainModel.
 */
using System;
using System.Windows;

using WelmeLio.ApplicationCore.WPF.Banner.Helper;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.Messaging;
using WelmeLio.Core.Architecture.Messaging.Interfaces;
using WelmeLio.Core.FSM;
using WelmeLio.Core.IO;
using WelmeLio.Core.IO.Storage;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

using FileWrangler.Engine.RenameRules;
using FileWrangler.WPFGUI.WindowView.Main;
using FileWrangler.WPFGUI.WindowView.TableEditor;

namespace FileWrangler.WPFGUI.Macro
{
    // Macros
    public static class DocumentFileMacros
    {
        /// <summary>
        /// Nothing is returned, so callers cannot tell whether the message was shown.
        /// </summary>
        static public void Document_ShowMessage(IViewManagerService viewManager, WindowMainModel mainModel, String message)
        {
            // Get the main window
            WindowMain wndMain = viewManager.FindModelsView<WindowMain>(mainModel);
            // When no WindowMain is found for mainModel the result is null, and the message is
            // dropped without any error.
            if (wndMain != null)
                BannerHelper.UpdateBannerMessage(wndMain, message);
        }
    }
}
