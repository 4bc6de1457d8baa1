/*
 * Code-behind for the main window. The constructor attaches the lifecycle handlers, and
 * Window_Closed detaches them. Each time the DataContext changes, the window restores its saved
 * position, loads gesture macros, rebuilds the command bindings against the new view model and
 * subscribes to area-activation messages. On closing, the view model decides whether the window
 * may close. Once closed, the position is written back under the same "Position" settings path, so
 * it carries over between sessions. Ctrl+double-click resets the window size and the panel widths.
 */
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.WindowView.Input;
using WelmeLio.Core.WPFGUI.WindowView.Skynet.Helper;
using FileWrangler.WPFGUI.Commands;
using FileWrangler.WPFGUI.Commands.Macro;
using FileWrangler.WPFGUI.Messages;
using FileWrangler.WPFGUI.Messages.Constant;
using FileWrangler.WPFGUI.Services;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace FileWrangler.WPFGUI.WindowView.Main
{
	public partial class WindowMain
		: WelmeLio.Core.WPFGUI.Theme.WindowStyle.ThemeWindow
		, WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces.IViewModelContainer
		, WelmeLio.ApplicationCore.WPF.Banner.Interfaces.IBannerWindow
	{
		public WindowMain()
		{
			InitializeComponent();

			// These five subscriptions are removed in Window_Closed, so the window keeps no
			// handler references after it closes.
			Loaded += Window_Loaded;
			PreviewMouseDoubleClick += WindowMain_PreviewMouseDoubleClick;
			Closing += Window_Closing;
			Closed += Window_Closed;
			DataContextChanged += Window_DataContextChanged;

			// The color scheme is applied only when the located service is the
			// FileWrangler-specific type; for any other service, or none, the grid keeps its
			// default scheme.
			var visualService = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as FileWranglerAppVisualService;
			if(visualService != null)
			{
				gridView.ColorScheme = visualService.CreateColorSchema(System.Windows.Media.Colors.Transparent);
			}
		}

		/// <summary>
		/// This is a hard cast: a null DataContext yields null, but a DataContext of another type
		/// throws InvalidCastException. LocalViewModel uses "as", so it returns null in that case
		/// instead.
		/// </summary>
		public WindowMainModel ViewModel => (WindowMainModel)DataContext;
		public WelmeLio.Core.MVVM.EntityRelationship.Implimentation.BaseViewModel LocalViewModel => DataContext as WindowMainModel;

		private void UpdateCommandBindings()
		{
			// Clearing first stops bindings from piling up across repeated DataContext changes;
			// without a view model the window ends up with no command bindings at all.
			CommandBindings.Clear();

			if(ViewModel == null)
				return;

			// CommandPaste is mapped three times: PasteTop passes "top", PasteBottom passes
			// "bottom" and ApplicationCommands.Paste passes no parameter, so the one command reads
			// its parameter to choose the insert position. Exit is the only binding handled by the
			// window itself rather than the view model.
			CommandBindings.AddRange(new[]
			{
				CommandMap.MapTo(FileWranglerCommands.LocationOpen ,ViewModel.CommandLocationOpen),
				CommandMap.MapTo(FileWranglerCommands.LocationCopy ,ViewModel.CommandLocationCopy),
				CommandMap.MapTo(FileWranglerCommands.LocationPaste ,ViewModel.CommandLocationPaste),
				CommandMap.MapTo(FileWranglerCommands.AutoSizeColumnWidth ,ViewModel.CommandAutoSizeColumnWidth),
				CommandMap.MapTo(FileWranglerCommands.AutoSizeAfterRename ,ViewModel.CommandAutoSizeAfterRename),
				CommandMap.MapTo(FileWranglerCommands.AutoSizeAfterRefresh ,ViewModel.CommandAutoSizeAfterRefresh),
				CommandMap.MapTo(FileWranglerCommands.FileMarkManual ,ViewModel.CommandFileMarkManual),
				CommandMap.MapTo(FileWranglerCommands.FileMarkChanged ,ViewModel.CommandFileMarkChanged),
				CommandMap.MapTo(FileWranglerCommands.FileMarkSelected ,ViewModel.CommandFileMarkSelected),
				CommandMap.MapTo(FileWranglerCommands.FileListMarkAll ,ViewModel.CommandFileListMarkAll),
				CommandMap.MapTo(FileWranglerCommands.FileListUnmarkAll ,ViewModel.CommandFileListUnmarkAll),
				CommandMap.MapTo(FileWranglerCommands.FileListMarkSelected ,ViewModel.CommandFileListMarkSelected),
				CommandMap.MapTo(FileWranglerCommands.FileListUnmarkSelected ,ViewModel.CommandFileListUnmarkSelected),
				CommandMap.MapTo(FileWranglerCommands.FileListMarkChanged ,ViewModel.CommandFileListMarkChanged),
				CommandMap.MapTo(FileWranglerCommands.FileListSelectAll,ViewModel.CommandFileListSelectAll),
				CommandMap.MapTo(FileWranglerCommands.FileListSelectNone,ViewModel.CommandFileListSelectNone),
				CommandMap.MapTo(FileWranglerCommands.FileListRefresh ,ViewModel.CommandFileListRefresh),
				CommandMap.MapTo(FileWranglerCommands.FileListCopyNames ,ViewModel.CommandFileListCopyNames),
				CommandMap.MapTo(FileWranglerCommands.FileActionOpenFiles ,ViewModel.CommandFileActionOpenFiles),
				CommandMap.MapTo(FileWranglerCommands.FileActionOpenFolders ,ViewModel.CommandFileActionOpenFolders),
				CommandMap.MapTo(FileWranglerCommands.FileActionRename ,ViewModel.CommandFileActionRename),
				CommandMap.MapTo(FileWranglerCommands.FileActionDelete ,ViewModel.CommandFileActionDelete),
				CommandMap.MapTo(FileWranglerCommands.FileActionMove ,ViewModel.CommandFileActionMove),
				CommandMap.MapTo(FileWranglerCommands.FileActionCopy ,ViewModel.CommandFileActionCopy),
				CommandMap.MapTo(RuleSetCommands.ToolsConsolidateReplace ,ViewModel.CommandToolsConsolidateReplace),
				CommandMap.MapTo(RuleSetCommands.ToolsCreateBatch ,ViewModel.CommandToolsCreateBatch),
				CommandMap.MapTo(RuleSetCommands.ToolsCreateShortcut ,ViewModel.CommandToolsCreateShortcut),
				CommandMap.MapTo(RuleSetCommands.RulesetNew ,ViewModel.CommandRulesetNew),
				CommandMap.MapTo(RuleSetCommands.RulesetOpen ,ViewModel.CommandRulesetOpen),
				CommandMap.MapTo(RuleSetCommands.RulesetSave ,ViewModel.CommandRulesetSave),
				CommandMap.MapTo(RuleSetCommands.RulesetSaveAs ,ViewModel.CommandRulesetSaveAs),
				CommandMap.MapTo(RuleSetCommands.RulesetsManage ,ViewModel.CommandRulesetsManage),
				CommandMap.MapTo(RuleSetCommands.SelectAll ,ViewModel.CommandSelectAll),
				CommandMap.MapTo(RuleSetCommands.SelectNone ,ViewModel.CommandSelectNone),
				CommandMap.MapTo(RuleSetCommands.EnableAll ,ViewModel.CommandEnableAll),
				CommandMap.MapTo(RuleSetCommands.EnableNone ,ViewModel.CommandEnableNone),
				CommandMap.MapTo(RuleSetCommands.DeleteAll ,ViewModel.CommandDeleteAll),
				CommandMap.MapTo(RuleSetCommands.PasteTop ,ViewModel.CommandPaste, "top"),
				CommandMap.MapTo(RuleSetCommands.PasteBottom ,ViewModel.CommandPaste, "bottom"),
				CommandMap.MapTo(ApplicationCommands.Cut ,ViewModel.CommandCut),
				CommandMap.MapTo(ApplicationCommands.Copy ,ViewModel.CommandCopy),
				CommandMap.MapTo(ApplicationCommands.Paste ,ViewModel.CommandPaste),
				CommandMap.MapTo(ApplicationCommands.Undo ,ViewModel.CommandUndo),
				CommandMap.MapTo(ApplicationCommands.Redo ,ViewModel.CommandRedo),
				CommandMap.MapTo(RuleSetCommands.DuplicateRule ,ViewModel.CommandDuplicate),
				CommandMap.MapTo(RuleSetCommands.DeleteRule ,ViewModel.CommandDelete),
				CommandMap.MapTo(RuleSetCommands.MoveRuleUp ,ViewModel.CommandMoveUp),
				CommandMap.MapTo(RuleSetCommands.MoveRuleDown,ViewModel.CommandMoveDown),
				CommandMap.MapTo(RuleSetCommands.ShowGuide,ViewModel.CommandShowInstruction),
				CommandMap.MapTo(FileWranglerCommands.ShowRename,ViewModel.CommandShowRename),
				CommandMap.MapTo(CoreCommands.Options,ViewModel.CommandActionOptions),
				CommandMap.MapTo(FileWranglerCommands.MessageBarClose,ViewModel.CommandMessageBarClose),
				CommandMap.MapTo(CoreCommands.About,ViewModel.CommandActionAbout),
				CommandMap.MapTo(CoreCommands.CheckNetwork ,ViewModel.CommandCheckNetwork),
				CommandMap.MapTo(CoreCommands.CheckVersion ,ViewModel.CommandCheckVersion),
				CommandMap.MapTo(CoreCommands.ManageLicenses ,ViewModel.CommandActionManageLicenses),
				new CommandBinding(CoreCommands.Exit,ActionExit),
			});
		}

		private void ActionExit( object sender, ExecutedRoutedEventArgs e )
		{
			Close(null);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void WindowMain_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The bitmask test accepts Ctrl together with other modifiers, so
			// Ctrl+Shift+double-click also triggers the reset.
			if((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				// The window is set to a fixed 1000 by 800 size before the view model restores its
				// default panel widths.
				this.SetToDemoSize(customWidth:1000,customHeight:800);
				ViewModel?.ResetPanelWidths();
			}
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Only null versus non-null matters here: a null result, including the case with no
			// view model at all, cancels the close.
			var result = ViewModel?.CheckCloseState(null);
			if(result == null)
				e.Cancel = true;
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			// This uses the same "Position" path that Window_DataContextChanged reads, so the
			// saved geometry is restored on the next load; it assumes a view model is still
			// attached when the window closes.
			var settings = ViewModel.ViewSettings.AddPath("Position");
			new WindowPosition(settings).WindowToSettings(this);

			// Dropping the bindings releases the references to the view model's commands together
			// with the event unsubscriptions below.
			CommandBindings.Clear();

			Loaded -= Window_Loaded;
			PreviewMouseDoubleClick -= WindowMain_PreviewMouseDoubleClick;
			Closing -= Window_Closing;
			Closed -= Window_Closed;
			DataContextChanged -= Window_DataContextChanged;
		}

		private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var env = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();

			// The position is restored on every DataContext change, not only on Loaded, because
			// the settings path comes from the view model.
			var settings = ViewModel.ViewSettings.AddPath("Position");
			new WindowPosition(settings).SettingsToWindow(this, null, null, false);
			GestureMacros.LoadGestures(env);

			// Bindings are rebuilt after the settings and gestures are loaded, so they always
			// point at the commands of the current view model.
			UpdateCommandBindings();
			// Message registration goes through the resolved context and is skipped when no
			// context is found; the window registers itself as the recipient.
			var viewModel = this.ResolveContext();
			if(viewModel != null)
			{
				viewModel.Mediator.Register<MsgActivateArea>(this,ActivateGrid_Handler);
			}
		}

		private bool ActivateGrid_Handler(object sender, MsgActivateArea message)
		{
			// Grid activation is honored only when this window's own view model sent the message,
			// while RuleSetEditor activation is accepted from any sender.
			if(message.Area == ActivationArea.Grid && sender == ViewModel)
			{
				// Loaded priority runs the focus call after pending layout and loading work, so
				// the grid can take focus even when the message arrives before it is ready.
				Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => 
				{ 
					gridView.Focus();
				}));
				return true;
			}
			else if(message.Area == ActivationArea.RuleSetEditor)
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => 
				{ 
					this.ruleSetPanel.FindAndFocusChild();
				}));
				return true;
			}
			// Returning false leaves the message unhandled for other areas, or for grid requests
			// from a different sender.
			return false;
		}
	}
}
