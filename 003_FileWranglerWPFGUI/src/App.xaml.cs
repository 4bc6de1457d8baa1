using FileWrangler.WPFGUI.WindowView.Main;
using FileWrangler.WPFGUI.WindowView.Options;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.Boot.Extensions;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.Extensions;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using WelmeLio.Core.WPFGUI;
using WelmeLio.Core.WPFGUI.Areas.ManageFiles.View;
using WelmeLio.Core.WPFGUI.Areas.ManageFiles.ViewModel;
using System;
using System.Windows;

namespace FileWrangler.WPFGUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
        : WelmeLioApp
    {
        /// <inheritdoc/>
        protected override BootStrapBase CreateBootStrap()
        {
            return new BootStrapFileWrangler();
        }
    }

    /// <summary>
    /// Boot sequence: the product service at startup, then app services, then view pairings.
    /// </summary>
    public class BootStrapFileWrangler
        : BootStrapWPF
    {
        public override void RegisterStartupServices()
        {
            // Registered before the base startup registrations run, so this product service is
            // already in place when they execute.
            base.RegisterScopedService<WelmeLio.ApplicationCore.Boot.Interfaces.IAppProductService, FileWrangler.WPFGUI.Services.AppProductFileWranglerService>();

            base.RegisterStartupServices();
        }

        public override void RegisterServices()
        {
            // Located rather than registered here; InstallMode is called on the result with no
            // null check, so the environment service must already be available.
            var environmentService = ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.Boot.Interfaces.IAppEnvironmentService>();

            base.RegisterScopedService<FileWrangler.WPFGUI.Contract.IFileWranglerResourceService, FileWrangler.WPFGUI.Services.FileWranglerResourceService>();
            base.RegisterScopedService<FileWrangler.WPFGUI.Contract.IFileWranglerWindowManagerService, FileWrangler.WPFGUI.Services.FileWranglerWindowManagerService>();
            base.RegisterScopedService<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService, FileWrangler.WPFGUI.Services.FileWranglerAppVisualService>();

            // Portable installs get no update service registration at all.
            if (environmentService.InstallMode() != WelmeLio.ApplicationCore.Boot.Constant.InstallType.Portable)
            {
                base.RegisterScopedService<WelmeLio.ApplicationCore.WPF.Interfaces.IAppUpdateService, WelmeLio.ApplicationCore.WPF.Services.AppUpdateService>();
            }

            base.RegisterServices();
        }

        /// <summary>
        /// Each window model is paired with its window type here; StartApplication finds and opens
        /// the main window by its model type.
        /// </summary>
        public override void RegisterViews(IViewManagerService viewManager)
        {
            // Associate ViewModels to Views
            viewManager.Register<WindowMainModel, WindowMain>();
            viewManager.Register<FileWrangler.WPFGUI.WindowView.Progress.WindowProgressModel, FileWrangler.WPFGUI.WindowView.Progress.WindowProgress>();
            viewManager.Register<WindowManageFilesModel, WindowManageFiles>();
            viewManager.Register<WindowOptionsModel, WindowOptions>();
            viewManager.Register<FileWrangler.WPFGUI.WindowView.TableEditor.WindowTableEditorModel, FileWrangler.WPFGUI.WindowView.TableEditor.WindowTableEditor>();

            base.RegisterViews(viewManager);
        }

        public override void StartApplication(IViewManagerService viewManager, bool bFirstInstance, string[] astrArguments)
        {
            // Is Already Open?
            var pWindow = viewManager.FindView<WindowMainModel>(m => true);
            // The predicate accepts any main window model, so a later launch brings the first open
            // main window forward instead of creating a second one.
            // A folder, a .ruleset or a .bfrlnk shortcut given on the command line opens in a window
            // showing its folder, else in the new main window (a later launch: in a new window).
            var windowManager = ApplicationInstance.Current.Services.Locate<FileWrangler.WPFGUI.Contract.IFileWranglerWindowManagerService>();
            if (pWindow != null)
            {
                viewManager.ShowViewExisting(pWindow);
                windowManager.ProcessFileList(astrArguments, null);
                return;
            }

            // Start Service/Application Window as the MVVM View
            pWindow = viewManager.ShowView<WindowMainModel>(null);
            windowManager.ProcessFileList(astrArguments, pWindow);
        }

        public override void CloseApplication(Exception expError, bool slaveExit)
        {
            base.CloseApplication(expError, slaveExit);
        }
    }
}
