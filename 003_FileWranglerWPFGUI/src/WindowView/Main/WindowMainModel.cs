/*
 * Main-window view model for a batch file-renaming tool. It owns one Session that pairs the
 * current rule set with the files found under a chosen directory, and it exposes cached relay
 * commands for three areas: editing the rule list, marking and acting on files in the grid, and
 * managing rule-set files through the manage-files view. Rule edits run inside undo batches. The
 * RuleSet setter is the one place where rule sets are swapped; it rewires the adaptor that mirrors
 * the rules into a selectable view list, and it resets the editor panel. Changes to the location
 * properties are pushed into the session and trigger a refresh. Session events are moved onto the
 * UI thread before the grid is re-marked, resized and the status is updated. A 50 ms dispatcher
 * timer runs a one-time startup step and then purges notifications. Settings are loaded in the
 * constructor and saved in DisposeObject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using FileWrangler.Engine.Helper;
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Constants;
using FileWrangler.Engine.Operation.Events;
using FileWrangler.Engine.RenameRules;
using FileWrangler.Engine.RenameRules.Events;
using FileWrangler.Engine.RenameRules.Exchange;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Macro;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Interface;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Model;
using FileWrangler.Engine.Operation.Extensions;
using FileWrangler.Engine.Operation.Model;
using FileWrangler.WPFGUI.Contract;
using FileWrangler.WPFGUI.Macro;
using FileWrangler.WPFGUI.Messages;
using FileWrangler.WPFGUI.Messages.Constant;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using FileWrangler.WPFGUI.RenameRulesEditor.Shared;
using FileWrangler.WPFGUI.StartMethod;
using FileWrangler.WPFGUI.WindowView.Main.Constant;
using FileWrangler.WPFGUI.WindowView.Main.Interface;
using FileWrangler.WPFGUI.WindowView.Main.Mapper;
using FileWrangler.WPFGUI.WindowView.Main.Model;
using FileWrangler.WPFGUI.WindowView.Main.Notification.MessageBar;
using FileWrangler.WPFGUI.WindowView.Main.Notification.Model;
using FileWrangler.WPFGUI.WindowView.Options;
using FileWrangler.WPFGUI.WindowView.Options.Params;
using FileWrangler.WPFGUI.WindowView.Progress;

using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Messages;
using WelmeLio.ApplicationCore.Boot.Services;
using WelmeLio.ApplicationCore.WPF.Areas.AppUpdate.Params;
using WelmeLio.ApplicationCore.WPF.Areas.CheckNetwork.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.About.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.About.Constants;
using WelmeLio.ApplicationCore.WPF.Areas.ManageLicense.Messages;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.ApplicationCore.WPF.Windows;

using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Events;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.Macro;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.IO.Common;
using WelmeLio.Core.IO.Extentions;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModel.Interfaces;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.MVVM.ViewModelList.Interface;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.FileConfig.Macro;
using WelmeLio.Core.Text.Serialisation.Macro;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WEBEngine.Macro;
using WelmeLio.Core.WPFGUI;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Areas.ManageFiles.Constants;
using WelmeLio.Core.WPFGUI.Areas.ManageFiles.Messages;
using WelmeLio.Core.WPFGUI.Areas.ManageFiles.Params;
using WelmeLio.Core.WPFGUI.Areas.ManageFiles.Params.FileSource;
using WelmeLio.Core.WPFGUI.Areas.ManageFiles.ViewModel;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Windows.API.Wrapper;

using Xceed.Wpf.Toolkit;

namespace FileWrangler.WPFGUI.WindowView.Main
{
	/// <summary>
	/// Application Main Window View Model
	/// </summary>
	public class WindowMainModel : BaseWindowViewModel, IDocumentContainer, ICleanerContainer
	{
		#region Fields

		/// <summary>
		/// Every command field starts null. Its property getter builds the RelayCommand on first
		/// access and caches it, so bindings always receive the same instance.
		/// </summary>
		private RelayCommand _cmdRulesetNew;
		private RelayCommand _cmdRulesetOpen;
		private RelayCommand _cmdRulesetSave;
		private RelayCommand _cmdRulesetSaveAs;
		private RelayCommand _cmdRulesetsManage;

		private RelayCommand _cmdSelectAll;
		private RelayCommand _cmdSelectNone;
		private RelayCommand _cmdEnableAll;
		private RelayCommand _cmdEnableNone;

		private RelayCommand _cmdDeleteAll;

		private RelayCommand _cmdAddProcessor;

		private RelayCommand _cmdCut;
		private RelayCommand _cmdCopy;
		private RelayCommand _cmdPaste;

		private RelayCommand _cmdDuplicate;
		private RelayCommand _cmdDelete;
		private RelayCommand _cmdMoveUp;
		private RelayCommand _cmdMoveDown;

		private RelayCommand _cmdAutoCleanUp;

		private RelayCommand _cmdUndo;
		private RelayCommand _cmdRedo;

		private RelayCommand _cmdToolsConsolidateReplace;
		private RelayCommand _cmdToolsCreateBatch;
		private RelayCommand _cmdToolsCreateShortcut;

		private RelayCommand _cmdLocationOpen;
		private RelayCommand _cmdLocationCopy;
		private RelayCommand _cmdLocationPaste;

		private RelayCommand _cmdAutoSizeColumnWidth;
		private RelayCommand _cmdAutoSizeAfterRename;
		private RelayCommand _cmdAutoSizeAfterRefresh;

		private RelayCommand _cmdFileMarkManual;
		private RelayCommand _cmdFileMarkChanged;
		private RelayCommand _cmdFileMarkSelected;

		private RelayCommand _cmdFileListMarkAll;
		private RelayCommand _cmdFileListUnmarkAll;
		private RelayCommand _cmdFileListMarkSelected;
		private RelayCommand _cmdFileListUnmarkSelected;
		private RelayCommand _cmdFileListMarkChanged;
		private RelayCommand _cmdFileListSelectAll;
		private RelayCommand _cmdFileListSelectNone;
		private RelayCommand _cmdFileListRefresh;
		private RelayCommand _cmdFileListCopyNames;

		private RelayCommand _cmdFileActionOpenFiles;
		private RelayCommand _cmdFileActionOpenFolders;
		private RelayCommand _cmdFileActionRename;
		private RelayCommand _cmdFileActionDelete;
		private RelayCommand _cmdFileActionMove;
		private RelayCommand _cmdFileActionCopy;

		private RelayCommand _cmdShowInstruction;
		private RelayCommand _cmdShowRename;

		private RelayCommand _cmdDropSource;

		private RelayCommand _cmdMessageBarClose;

		private RelayCommand _cmdShowOptions;
		private RelayCommand _cmdShowAbout;
		private RelayCommand _cmdCheckNetwork;
		private RelayCommand _cmdCheckVersion;
		private RelayCommand _cmdShowLicenseManage;

		/// <summary>
		/// Holds only an initial value. Application_UpdateTitle overwrites it from the rule set
		/// name and its changed flag.
		/// </summary>
		private string _strInstanceTitle = "Garridor File Wrangler";
		private string _strRuleSetTitle = "New Ruleset";
		private IAppUpdateService _appUpdateService;

		private IFileWranglerResourceService _sharedResource;
		private readonly IFileWranglerWindowManagerService _windowManagerService;

		private MessageBarHostModel _messageBarHostModel;

		/// <summary>
		/// Raw location values bound to the UI. FileList_Refresh copies them into the session's
		/// physical-file settings, and Settings_Save persists them.
		/// </summary>
		private string _locationDirectory;
		private FileSystemFilter _locationType;
		private string _locationFilter;
		private bool _locationIncludeSubDirectories;
		/// <summary>
		/// The subdirectory depth. The LocationDepth setter clamps it to 0..100. It is only passed
		/// to the session when subdirectories are included; otherwise -1 is sent.
		/// </summary>
		private int _locationDepth;

		/// <summary>
		/// The trimmed directory path, or empty when the last path entered did not exist. Refresh,
		/// batch export and IsCurrentLocation use this value, not the raw LocationDirectory.
		/// </summary>
		private string _locationDirectoryValid;
		private readonly Session _sessionCurrent;
		/// <summary>
		/// Always the same object as the session's RuleSet. Assign it only through the RuleSet
		/// setter, because that setter also maintains the event subscription and the view adaptor.
		/// </summary>
		private RenamingRules _renamingRules;

		private bool _autoSizeAfterRename = true;
		private bool _autoSizeAfterRefresh = true;

		private readonly FileListViewCollection _fileListView;
		/// <summary>
		/// Accumulates sort properties across Grid_Sort calls. It is attached to the file list view
		/// only while sorting is active; Grid_SortClear detaches it.
		/// </summary>
		private readonly ObjectSortComparer<FileListView> _fileListSort = new ObjectSortComparer<FileListView>();
		private FileListGridModel _viewGridModel;
		/// <summary>
		/// Never null: the Selection setter ignores null. This lets HaveRowsSelected and
		/// Files_GetSelection call into it without checks.
		/// </summary>
		private CellSelection _cellSelection = new CellSelection();
		private CellRect _visibleRange;

		/// <summary>
		/// Files in the rule-set folder, reloaded by RuleSet_Load after any operation that may add,
		/// remove or rename rule-set files.
		/// </summary>
		private readonly BoundCollection<FileInfo> _ruleSetCollection = new BoundCollection<FileInfo>();
		/// <summary>
		/// A selectable wrapper list over the current rules. The sync adaptor fills it, and the
		/// selection drives the editor panel and the targets of rule commands.
		/// </summary>
		private readonly BoundItemCollectionSelect<FileWranglerule, ItemSelect<FileWranglerule>> _viewOperationRules;
		/// <summary>
		/// Links the current rule set's Rules to _viewOperationRules. It is disposed and recreated
		/// whenever RuleSet changes.
		/// </summary>
		private ObservableToBoundAdaptor<FileWranglerule, ItemSelect<FileWranglerule>> _viewOperationSyncAdaptor;

		private readonly CollectionView _collectionViewRules;

		private IEditorPanel _currentCenterPanel;
		/// <summary>
		/// Re-entry guard. Building an editor panel in response to a selection change must not
		/// recursively handle further selection changes.
		/// </summary>
		private bool _selectionUpdating;

		/// <summary>
		/// Height of the quick panel. The property setter and Settings_Load both keep it at 165 or
		/// more.
		/// </summary>
		private GridLength _intQuickPanelHeight;
		/// <summary>
		/// Runs on the UI dispatcher. The first tick performs startup work; later ticks purge old
		/// notifications. It disables itself once nothing is left to show.
		/// </summary>
		private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

		private readonly NotificationCollection _notificationCollection = new NotificationCollection();
		/// <summary>
		/// Cleared on the first timer tick so the startup step runs exactly once.
		/// </summary>
		private bool _checkStartup = true;
		private RelayCommand _cmdCancelOperation;
		private RelayCommand _cmdCloseNotification;
		#endregion

		#region Commands

		/// <Summary>
		/// Command - Show Files  Ruleset New
		/// </Summary>
		public ICommand CommandRulesetNew
		{
			// Lazy creation with ??= semantics: the command and its CanExecute delegate are built
			// once and reused on every later get.
			get { return _cmdRulesetNew ?? (_cmdRulesetNew = new RelayCommand(ActionRulesetNew, CanRulesetNew)); }
		}
		private void ActionRulesetNew(object obj)
		{
			// RuleSet_CheckSave returns true when there is nothing to save, when saving succeeded,
			// or when the user declined to save. A false or null result abandons creating the new
			// rule set.
			if(RuleSet_CheckSave() == true)
			{
				RuleSet_New();
				Application_UpdateTitle();
			}
		}
		private bool CanRulesetNew(object obj)
		{
			return true;
		}

		/// <Summary>
		/// Command - Show Ruleset Open
		/// </Summary>
		public ICommand CommandRulesetOpen
		{
			get { return _cmdRulesetOpen ?? (_cmdRulesetOpen = new RelayCommand(ActionRulesetOpen, CanRulesetOpen)); }
		}
		private void ActionRulesetOpen(object obj)
		{
			// The parameter may carry a FileInfo, for example from the recent rule-set list. A
			// null FullName makes RuleSet_Open show the open dialog instead.
			FileInfo infoFile = obj.GetParameter<FileInfo>();

			if(RuleSet_CheckSave() == true)
			{
				RuleSet_Open(infoFile?.FullName);
				Application_UpdateTitle();
			}
		}
		private bool CanRulesetOpen(object obj)
		{
			return true;
		}

		/// <Summary>
		/// Command - Show Files  Ruleset Save
		/// </Summary>
		public ICommand CommandRulesetSave
		{
			get { return _cmdRulesetSave ?? (_cmdRulesetSave = new RelayCommand(ActionRulesetSave, CanRulesetSave)); }
		}
		private void ActionRulesetSave(object obj)
		{
			// RuleSet_Save falls back to Save As when the rule set cannot be saved in place. The
			// title is refreshed afterwards either way, so the changed marker clears once the save
			// succeeds.
			RuleSet_Save();
			Application_UpdateTitle();
		}
		private bool CanRulesetSave(object obj)
		{
			if(RuleSet == null)
			{
				return false;
			}
			return true;
		}

		/// <Summary>
		/// Command - Show Ruleset Save As
		/// </Summary>
		public ICommand CommandRulesetSaveAs
		{
			get { return _cmdRulesetSaveAs ?? (_cmdRulesetSaveAs = new RelayCommand(ActionRulesetSaveAs, CanRulesetSaveAs)); }
		}
		private void ActionRulesetSaveAs(object obj)
		{
			RuleSet_SaveAs();
			Application_UpdateTitle();
		}
		private bool CanRulesetSaveAs(object obj)
		{
			if(RuleSet == null)
			{
				return false;
			}
			return true;
		}

		/// <Summary>
		/// Command - Show Ruleset Manage
		/// </Summary>
		public ICommand CommandRulesetsManage
		{
			get { return _cmdRulesetsManage ?? (_cmdRulesetsManage = new RelayCommand(ActionRulesetsManage)); }
		}
		private void ActionRulesetsManage(object obj)
		{
			// Import and export callbacks are handed to the dialog. Files added or removed inside
			// the dialog go straight to the rule-set folder.
			ManageFileParams fileParams = new ManageFileParams()
			{
				Title = "Manage Rulesets",
				RootDirectory = SharedResources.RuleSetPath,
				FileFilter = "*.ruleset",
				Mode = ManageMode.OpenManage,
				ImportFileAction = RuleSet_Import,
				ExportFileAction = RuleSets_Export,
			};

			// The dialog's result is ignored. The folder list is reloaded unconditionally, because
			// import or other file management may have changed the folder while the dialog was
			// open.
			ViewManager.ShowViewInline<WindowManageFilesModel>(this, re => { re.FileParams = fileParams; });

			RuleSet_Load();
			Application_UpdateTitle();
		}

		/// <Summary>
		/// Command - Show Rules Select All
		/// </Summary>
		public ICommand CommandSelectAll
		{
			get { return _cmdSelectAll ?? (_cmdSelectAll = new RelayCommand(ActionSelectAll, CanSelectAll)); }
		}
		private void ActionSelectAll(object obj)
		{
			// Selecting through the view list raises SelectionChanged, which in turn replaces the
			// editor panel.
			_viewOperationRules.SelectAllItems(true);
		}
		private bool CanSelectAll(object obj)
		{
			return _viewOperationRules.Count > 0;
		}

		/// <Summary>
		/// Command - Show Rules Select None
		/// </Summary>
		public ICommand CommandSelectNone
		{
			get { return _cmdSelectNone ?? (_cmdSelectNone = new RelayCommand(ActionSelectNone, CanSelectNone)); }
		}
		private void ActionSelectNone(object obj)
		{
			_viewOperationRules.SelectAllItems(false);
		}
		private bool CanSelectNone(object obj)
		{
			return HaveRulesSelected;
		}

		/// <Summary>
		/// Command - Show Rules Enable All
		/// </Summary>
		public ICommand CommandEnableAll
		{
			get { return _cmdEnableAll ?? (_cmdEnableAll = new RelayCommand(ActionEnableAll, CanEnableAll)); }
		}
		private void ActionEnableAll(object obj)
		{
		}
		private bool CanEnableAll(object obj)
		{
			return false;
		}

		/// <Summary>
		/// Command - Show Rules Enable None
		/// </Summary>
		public ICommand CommandEnableNone
		{
			get { return _cmdEnableNone ?? (_cmdEnableNone = new RelayCommand(ActionEnableNone, CanEnableNone)); }
		}
		private void ActionEnableNone(object obj)
		{
		}
		private bool CanEnableNone(object obj)
		{
			return false;
		}

		/// <Summary>
		/// Command - Show Rules Delete All
		/// </Summary>
		public ICommand CommandDeleteAll
		{
			get { return _cmdDeleteAll ?? (_cmdDeleteAll = new RelayCommand(ActionDeleteAll, CanDeleteAll)); }
		}
		private void ActionDeleteAll(object obj)
		{
			if(_renamingRules == null)
			{
				return;
			}

			// A snapshot is taken with ToArray because removing rules changes the collection being
			// walked.
			FileWranglerule[] rules = _renamingRules.Rules.ToArray();
			try
			{
				// One undo batch groups all removals, so a single Undo restores the whole list.
				// The finally block closes the batch even if a removal throws.
				_renamingRules.EnterUndoBatch();
				foreach(FileWranglerule rule in rules)
				{
					// Each rule is removed from the container that actually holds it, by its
					// current index, rather than assuming it sits at the top level.
					IRenamingRuleContainer container = rule.GetContainer();
					int index = container.IndexOf(rule);
					container.RemoveAt(index);
				}
			}
			finally
			{
				_renamingRules.ExitUndoBatch();
			}

			// The rules being edited no longer exist. Setting null disposes the current panel and
			// leaves the centre area empty.
			CurrentEditorPanel = null;
		}

		private bool CanDeleteAll(object obj)
		{
			if(_renamingRules == null)
			{
				return false;
			}

			return _renamingRules.Rules.Count > 0;
		}

		/// <Summary>
		/// Command - Show Rules Add Processor
		/// </Summary>
		public ICommand CommandAddProcessor
		{
			get { return _cmdAddProcessor ?? (_cmdAddProcessor = new RelayCommand(ActionAddProcessorCell, CanAddProcessorCell)); }
		}
		private void ActionAddProcessorCell(object objParam)
		{
			// The parameter is a key string from the UI. An unrecognised or non-string parameter
			// leaves newRule null, and nothing is added.
			string strProcessor = objParam as string;

			FileWranglerule newRule = null;

			switch(strProcessor)
			{
				// Extension Processors
				case "extension_change":
					newRule = new Rule_ChangeExtension();
					break;

				// Text Processors
				case "path_name_add":
					newRule = new Rule_PathNameAdd();
					break;
				case "text_add":
					newRule = new Rule_TextAdd();
					break;
				case "text_random":
					newRule = new Rule_TextAddRandom();
					break;
				case "text_pad":
					newRule = new Rule_TextPad();
					break;
				case "text_remove":
					newRule = new Rule_TextRemove();
					break;
				case "text_replace":
					newRule = new Rule_TextReplace();
					break;
				case "text_reverse":
					newRule = new Rule_TextReverse();
					break;

				// Space
				case "space_add":
					newRule = new Rule_SpaceAdd();
					break;
				case "space_remove":
					newRule = new Rule_SpaceRemove();
					break;

				// Numbers
				case "number_add":
					newRule = new Rule_NumbersAdd();
					break;
				case "number_remove":
					newRule = new Rule_NumbersRemove();
					break;
				case "number_replace":
					newRule = new Rule_NumbersReplace();
					break;

				// Datetime
				case "datetime_add":
					newRule = new Rule_DateTimeAdd();
					break;
				case "datetime_replace":
					newRule = new Rule_DateTimeReplace();
					break;

				// Other
				case "change_case":
					newRule = new Rule_ChangeCase();
					break;
				case "name_split":
					newRule = new Rule_SplitName();
					break;
				case "html_encode":
					newRule = new Rule_HTMLEncode();
					break;
				case "lookup_replace":
					newRule = new Rule_TextReplaceBulk();
					((Rule_TextReplaceBulk)newRule).LookupItems.Add(new LookupEntry());
					break;
			}

			if(newRule != null)
			{
				// Selection is cleared before adding. The CollectionChanged handler then selects
				// the new item, so the new rule ends up as the only selection and its editor
				// opens.
				ClearSelection();
				_renamingRules.Rules.Add(newRule);
			}
		}

		private bool CanAddProcessorCell(object objParam)
		{
			return HaveCleaner;
		}

		/// <Summary>
		/// Command - Rules Cut
		/// </Summary>
		public ICommand CommandCut
		{
			get { return _cmdCut ?? (_cmdCut = new RelayCommand(ActionCut, CanCut)); }
		}
		private void ActionCut(object objParams)
		{
			// GetOperationTarget returns either the clicked rule alone or the whole selection; see
			// GetOperationTarget for the rule.
			FileWranglerule[] targetRules = GetOperationTarget(objParams);

			if(targetRules.Length > 0)
			{
				// The rules are written to the clipboard before they are removed, so a paste can
				// restore them.
				InteractiveExchangeCleaner.ToClipBoard(targetRules);
				try
				{
					_renamingRules.EnterUndoBatch();
					foreach(FileWranglerule renamingRule in targetRules)
					{
						IRenamingRuleContainer container = renamingRule.GetContainer();
						int index = container.IndexOf(renamingRule);
						container.RemoveAt(index);
					}
				}
				finally
				{
					_renamingRules.ExitUndoBatch();
				}
			}

			// Cleared even when nothing was cut, so after Cut the centre panel is always empty.
			CurrentEditorPanel = null;
		}
		private bool CanCut(object objParams)
		{
			// Enabled only when a rule set is loaded and there is either a rule passed as the
			// parameter or at least one selected rule.
			return HaveCleaner && (IsOperationTarget(objParams) || HaveRulesSelected);
		}

		/// <Summary>
		/// Command - Rules Copy
		/// </Summary>
		public ICommand CommandCopy
		{
			get { return _cmdCopy ?? (_cmdCopy = new RelayCommand(ActionCopy, CanCopy)); }
		}
		private void ActionCopy(object objParams)
		{
			FileWranglerule[] targetRules = GetOperationTarget(objParams);

			if(targetRules.Length > 0)
			{
				InteractiveExchangeCleaner.ToClipBoard(targetRules);
			}
		}

		private bool CanCopy(object objParams)
		{
			return HaveCleaner && (IsOperationTarget(objParams) || HaveRulesSelected);
		}

		/// <Summary>
		/// Command - Rules Paste
		/// </Summary>
		public ICommand CommandPaste
		{
			get { return _cmdPaste ?? (_cmdPaste = new RelayCommand(ActionPaste, CanPaste)); }
		}
		private void ActionPaste(object objParams)
		{
			// Reads rules back from the clipboard format written by Copy and Cut.
			FileWranglerule[] rules = InteractiveExchangeCleaner.CleanersFromClipBoard();

			if(rules.IsFullyPopulated() == true)
			{
				IRenamingRuleContainer targetList = _renamingRules.Rules;
				IBoundItemCollectionSelect targetUI = _viewOperationRules;

				try
				{
					int insertIndex;
					// "top" inserts at the start and "bottom" at the end. Any other value inserts
					// at the first selected rule.
					switch(objParams.GetParameter(string.Empty))
					{
						case "top":
							insertIndex = 0;
							break;

						case "bottom":
							insertIndex = targetList.Count;
							break;

						default:
							insertIndex = targetUI.FirstSelectedIndex();
							break;
					}

					// Out-of-range indexes fall back to appending. For example, with 5 rules and
					// no selection, a returned index of -1 becomes 5.
					if((insertIndex < 0) ||
					   (insertIndex > targetList.Count))
					{
						insertIndex = targetList.Count;
					}

					// The batch is entered inside try so the finally always exits it.
					// ClearSelection runs before the inserts so that only newly inserted rules get
					// selected by the CollectionChanged handler.
					_renamingRules.EnterUndoBatch();
					ClearSelection();
					foreach(FileWranglerule rule in rules)
					{
						// The post-increment keeps the pasted order. Pasting A then B at index 2
						// puts A at 2 and B at 3.
						targetList.Insert(insertIndex++, rule);
					}
				}
				finally
				{
					_renamingRules.ExitUndoBatch();
				}
			}
		}

		private bool CanPaste(object objParams)
		{
			return HaveCleaner && InteractiveExchangeCleaner.HasCleanerClipboardData();
		}

		/// <Summary>
		/// Command - Rules Duplicate
		/// </Summary>
		public ICommand CommandDuplicate
		{
			get { return _cmdDuplicate ?? (_cmdDuplicate = new RelayCommand(ActionDuplicate, ActionCanDuplicate)); }
		}
		private void ActionDuplicate(object objParams)
		{
			FileWranglerule[] ruleTargets = GetOperationTarget(objParams);

			try
			{
				_renamingRules.EnterUndoBatch();
				ClearSelection();
				foreach(FileWranglerule ruleTarget in ruleTargets)
				{
					IRenamingRuleContainer container = ruleTarget.GetContainer();
					// A target whose container cannot be found is skipped rather than failing the
					// whole batch.
					if(container != null)
					{
						int index = container.IndexOf(ruleTarget);
						FileWranglerule clone = (FileWranglerule)ruleTarget.Clone();
						// The clone goes directly after its original. A rule at index 3 gets its
						// copy at 4; with several targets, each copy follows its own source.
						container.Insert(index + 1, clone);
					}
				}
			}
			finally
			{
				_renamingRules.ExitUndoBatch();
			}
		}
		private bool ActionCanDuplicate(object objParams)
		{
			return HaveCleaner && (IsOperationTarget(objParams) || HaveRulesSelected);
		}

		/// <Summary>
		/// Command - Rules Delete
		/// </Summary>
		public ICommand CommandDelete
		{
			get { return _cmdDelete ?? (_cmdDelete = new RelayCommand(ActionDelete, ActionCanDelete)); }
		}
		private void ActionDelete(object objParams)
		{
			FileWranglerule[] ruleTargets = GetOperationTarget(objParams);

			try
			{
				_renamingRules.EnterUndoBatch();
				foreach(FileWranglerule ruleTarget in ruleTargets)
				{
					IRenamingRuleContainer container = ruleTarget.GetContainer();
					int index = container.IndexOf(ruleTarget);
					container.RemoveAt(index);
				}
			}
			finally
			{
				_renamingRules.ExitUndoBatch();
			}

			CurrentEditorPanel = null;
		}

		private bool ActionCanDelete(object objParams)
		{
			return HaveCleaner && (IsOperationTarget(objParams) || HaveRulesSelected);
		}

		/// <Summary>
		/// Command - Rules Move Up
		/// </Summary>
		public ICommand CommandMoveUp
		{
			get { return _cmdMoveUp ?? (_cmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp)); }
		}
		private void ActionMoveUp(object objParam)
		{
			try
			{
				_renamingRules.EnterUndoBatch();
				// The selected indexes are materialised with ToList before any move starts. Each
				// selected rule is shifted one place up within its own container.
				foreach(int selIndex in _viewOperationRules.GetSelectedIndexes(false).ToList())
				{
					if(_viewOperationRules.ItemAt(selIndex) is FileWranglerule rule)
					{
						rule.GetContainer().MoveItem(selIndex, -1);
					}
				}
			}
			finally
			{
				_renamingRules.ExitUndoBatch();
			}
		}
		private bool ActionCanMoveUp(object objParam)
		{
			if(HaveCleaner == false)
			{
				return false;
			}

			if(_viewOperationRules == null)
			{
				return false;
			}

			// Delegates to the view list, which decides whether the current selection can move up.
			// This disables the command, for example, when the top rule is selected.
			return _viewOperationRules.SelectionCanMoveUp();
		}

		/// <Summary>
		/// Command - Rules Move Down
		/// </Summary>
		public ICommand CommandMoveDown
		{
			get { return _cmdMoveDown ?? (_cmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown)); }
		}
		private void ActionMoveDown(object objParam)
		{
			try
			{
				_renamingRules.EnterUndoBatch();
				// Same as Move Up but with the other ordering flag and an offset of +1, so each
				// selected rule is shifted one place down.
				foreach(int selIndex in _viewOperationRules.GetSelectedIndexes(true).ToList())
				{
					if(_viewOperationRules.ItemAt(selIndex) is FileWranglerule rule)
					{
						rule.GetContainer().MoveItem(selIndex, 1);
					}
				}
			}
			finally
			{
				_renamingRules.ExitUndoBatch();
			}
		}
		private bool ActionCanMoveDown(object objParam)
		{
			if(HaveCleaner == false)
			{
				return false;
			}

			if(_viewOperationRules == null)
			{
				return false;
			}

			return _viewOperationRules.SelectionCanMoveDown();
		}

		/// <Summary>
		/// Command - Rules Auto Cleanup
		/// </Summary>
		public ICommand CommandAutoCleanUp
		{
			get { return _cmdAutoCleanUp ?? (_cmdAutoCleanUp = new RelayCommand(ActionAutoCleanUp, ActionCanAutoCleanUp)); }
		}
		private void ActionAutoCleanUp(object objParam)
		{
			try
			{
				// All edits made by the cleanup pass are recorded in one undo batch, so one Undo
				// reverts them together.
				_renamingRules.EnterUndoBatch();
				RenamingRulesCleanup.CleanUp(_renamingRules);
			}
			finally
			{
				_renamingRules.ExitUndoBatch();
			}
		}

		private bool ActionCanAutoCleanUp(object objParam)
		{
			if(HaveCleaner == false)
			{
				return false;
			}

			return true;
		}

		/// <Summary>
		/// Command - Undo
		/// </Summary>
		public ICommand CommandUndo
		{
			get { return _cmdUndo ?? (_cmdUndo = new RelayCommand(ActionUndo, ActionCanUndo)); }
		}
		private void ActionUndo(object objParam)
		{
			// The rule touched by the action at the undo marker is selected first, so the editor
			// shows the rule that is about to change.
			Redo_PreProcess(_renamingRules.UndoBroker.UndoStack.Marker);
			_renamingRules.UndoBroker.UndoStack.Undo();
		}
		private bool ActionCanUndo(object objParam)
		{
			if(HaveCleaner == false)
			{
				return false;
			}

			// Undo and Redo need a loaded rule set because the undo stack belongs to it.
			return _renamingRules.UndoBroker.UndoStack.CanUndo();
		}

		/// <Summary>
		/// Command - Redo
		/// </Summary>
		public ICommand CommandRedo
		{
			get { return _cmdRedo ?? (_cmdRedo = new RelayCommand(ActionRedo, ActionCanRedo)); }
		}
		private void ActionRedo(object objParam)
		{
			// The affected rule is selected both before and after the redo, so the editor follows
			// the rule the redone action refers to.
			Redo_PreProcess(_renamingRules.UndoBroker.UndoStack.Marker);
			_renamingRules.UndoBroker.UndoStack.Redo();
			Redo_PostProcess(_renamingRules.UndoBroker.UndoStack.Marker);
		}
		private bool ActionCanRedo(object objParam)
		{
			if(HaveCleaner == false)
			{
				return false;
			}

			return _renamingRules.UndoBroker.UndoStack.CanRedo();
		}

		/// <Summary>
		/// Command - Tools - Consolidate Text Replace
		/// </Summary>
		public ICommand CommandToolsConsolidateReplace
		{
			get { return _cmdToolsConsolidateReplace ?? (_cmdToolsConsolidateReplace = new RelayCommand(ToolsConsolidateReplace, CanToolsConsolidateReplace)); }
		}
		private void ToolsConsolidateReplace(object obj)
		{
			_sessionCurrent.ConsolidateTextReplace();
		}

		private bool CanToolsConsolidateReplace(object obj)
		{
			// Needs a rule set with at least one rule; the consolidation itself is done by the
			// session.
			if(RuleSet?.Rules == null)
			{
				return false;
			}

			return RuleSet.Rules.Count > 0;
		}

		/// <Summary>
		/// Command - Tools - Create Batch Command File
		/// </Summary>
		public ICommand CommandToolsCreateBatch
		{
			get { return _cmdToolsCreateBatch ?? (_cmdToolsCreateBatch = new RelayCommand(ToolsCreateBatch, CanToolsCreateBatch)); }
		}
		private void ToolsCreateBatch(object obj)
		{
			if(RuleSet == null)
			{
				return;
			}

			// A batch file needs a valid directory and a rule set that CanAutoSave, which is the
			// same test RuleSet_Save uses to decide whether it can save in place.
			if(string.IsNullOrEmpty(_locationDirectoryValid) == true)
			{
				return;
			}

			if(RuleSet.CanAutoSave() == false)
			{
				return;
			}

			// A command parameter of "ROLLBACK" makes the export set the Rollback flag; any other
			// value exports the normal direction.
			string target = obj.GetParameter(string.Empty);

			MsgShowSaveFile messageSave = new MsgShowSaveFile()
			{
				Title = "Save Batch File",
				Filter = "Batch File (*.bat)|*.bat",
				InitialDirectory = this.AppFacilities.GetLastLocation("Application/LastExportOpened", Environment.SpecialFolder.Personal),
				FileName = RuleSet.Name,
			};

			// SendOne reports whether a handler processed the message, and Proceed reports whether
			// the user confirmed. Both must be true before anything is written.
			if(ApplicationInstance.Current.Mediator.SendOne(this, messageSave) == true && messageSave.Proceed == true)
			{
				// The chosen folder is remembered under the shared export key, which is also used
				// by the shortcut and rule-set export dialogs.
				this.AppFacilities.UpdateLastLocation("Application/LastExportOpened", Path.GetDirectoryName(messageSave.FileName));

				try
				{
					// The exporter receives the session, the export path, the executable's
					// directory and the validated renaming directory. It returns a file name that
					// is then shown.
					string strExeName = new CommandLineExport(_sessionCurrent)
					{
						FileName = messageSave.FileName,
						ExeDirectory = AppEnvironment.ExeDirectory,
						RenamingDirectory = _locationDirectoryValid,

						Rollback = target == "ROLLBACK"
					}.ExportToCommandLine();
					ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowFile(strExeName));
				}
				catch(Exception exError)
				{
					// The dialog shows the innermost exception's message, while the log receives
					// the full exception.
					Exception exInner = exError.GetInnerException();
					MsgShowMessage messageBox = new MsgShowMessage()
					{
						IconType = MessageIconType.Error,
						Name = "Save Error",
						Message = "The following error occurred whilst saving the Batch File:\n\n'" + exInner.Message + "'.",
					};

					AppLog.Output.WriteError("Save Batch File Error", exError);
					ApplicationInstance.Current.Mediator.SendOne(this, messageBox);
				}
			}
		}
		private bool CanToolsCreateBatch(object obj)
		{
			if(RuleSet == null)
			{
				return false;
			}

			if(string.IsNullOrEmpty(_locationDirectoryValid) == true)
			{
				return false;
			}

			return RuleSet.CanAutoSave();
		}

		/// <Summary>
		/// Command - Tools - Create Shortcut
		/// </Summary>
		public ICommand CommandToolsCreateShortcut
		{
			get { return _cmdToolsCreateShortcut ?? (_cmdToolsCreateShortcut = new RelayCommand(ToolsCreateShortcut, CanToolsCreateShortcut)); }
		}
		private void ToolsCreateShortcut(object obj)
		{
			if(RuleSet?.Rules == null)
			{
				return;
			}

			MsgShowSaveFile messageSave = new MsgShowSaveFile()
			{
				Title = "Save Shortcut",
				Filter = "Shortcut (*.bfrlnk)|*.bfrlnk",
				InitialDirectory = this.AppFacilities.GetLastLocation("Application/LastExportOpened", Environment.SpecialFolder.Personal),
				FileName = RuleSet.Name,
			};
			if(ApplicationInstance.Current.Mediator.SendOne(this, messageSave) == true && messageSave.Proceed == true)
			{
				this.AppFacilities.UpdateLastLocation("Application/LastExportOpened", Path.GetDirectoryName(messageSave.FileName));

				try
				{
					// The shortcut is built from the session's applied values, not from the UI
					// fields, so it records what the last refresh actually used.
					new ShortCut(_sessionCurrent.PhysicalFiles.RootDirectory)
					{
						RuleSet = _sessionCurrent.RuleSet.Name,
						EntityFilter = _sessionCurrent.PhysicalFiles.EntityFilter,
						FileFilter = { Filter = _sessionCurrent.FileFilter.Filter },
						DirectoryDepth = _sessionCurrent.PhysicalFiles.SubDirectoryDepth
					}.Save(messageSave.FileName);
				}
				catch(Exception exError)
				{
					Exception exInner = exError.GetInnerException();
					MsgShowMessage messageBox = new MsgShowMessage()
					{
						IconType = MessageIconType.Error,
						Name = "Save Error",
						Message = "The following error occurred whilst saving the Shortcut:\n\n'" + exInner.Message + "'.",
					};

					AppLog.Output.WriteError("Save Shortcut Error", exError);
					ApplicationInstance.Current.Mediator.SendOne(this, messageBox);
				}
			}
		}
		private bool CanToolsCreateShortcut(object obj)
		{
			if(RuleSet?.Rules == null)
			{
				return false;
			}

			return RuleSet.Rules.Count > 0;
		}

		/// <Summary>
		/// Command - Open Location
		/// </Summary>
		public ICommand CommandLocationOpen
		{
			get { return _cmdLocationOpen ?? (_cmdLocationOpen = new RelayCommand(ActionLocationOpen)); }
		}
		private void ActionLocationOpen(object obj)
		{
			MsgShowOpenFolder messageLoad = new MsgShowOpenFolder()
			{
				Description = "Open Tabular Text Folder",
				SelectedPath = this.AppFacilities.GetLastLocation("Application/LastFolderOpened", Environment.SpecialFolder.Personal),
			};

			if(ApplicationInstance.Current.Mediator.SendOne(this, messageLoad) == true && messageLoad.Proceed == true)
			{
				this.AppFacilities.UpdateLastLocation("Application/LastFolderOpened", messageLoad.SelectedPath);

				// Going through the property runs validation and, when the folder exists and
				// differs from the current one, a file-list refresh.
				LocationDirectory = messageLoad.SelectedPath;
			}
		}

		/// <Summary>
		/// Command - Copy Location
		/// </Summary>
		public ICommand CommandLocationCopy
		{
			get { return _cmdLocationCopy ?? (_cmdLocationCopy = new RelayCommand(ActionLocationCopy, CanLocationCopy)); }
		}
		private void ActionLocationCopy(object obj)
		{
			ClipboardHelper.SetText(_locationDirectory);
		}

		private bool CanLocationCopy(object obj)
		{
			// Copy is offered only when the raw location text is non-empty.
			return _locationDirectory.Length > 0;
		}

		/// <Summary>
		/// Command - Paste Location
		/// </Summary>
		public ICommand CommandLocationPaste
		{
			get { return _cmdLocationPaste ?? (_cmdLocationPaste = new RelayCommand(ActionLocationPaste, CanLocationPaste)); }
		}
		private void ActionLocationPaste(object obj)
		{
			// Pasted text goes through the same setter as typing. A path that does not exist
			// clears the validated directory instead of refreshing.
			LocationDirectory = ClipboardHelper.GetClipboardText();
		}

		private bool CanLocationPaste(object obj)
		{
			return ClipboardManager.HaveClipboardText();
		}

		/// <Summary>
		/// Command - Grid AutoSize Column
		/// </Summary>
		public ICommand CommandAutoSizeColumnWidth
		{
			get { return _cmdAutoSizeColumnWidth ?? (_cmdAutoSizeColumnWidth = new RelayCommand(ActionAutoSizeColumnWidth, CanAutoSizeColumnWidth)); }
		}
		private void ActionAutoSizeColumnWidth(object obj)
		{
			GridAutoSizeAll();
			GridRedrawAll();

			// After resizing, focus is moved back to the grid area by a broadcast message.
			this.SendMessageScopeAll<MsgActivateArea>(() => new MsgActivateArea(ActivationArea.Grid));
		}
		private bool CanAutoSizeColumnWidth(object obj)
		{
			return _fileListView.Count > 0;
		}

		/// <Summary>
		/// Command - Auto SizeColumnWidth After Rename
		/// </Summary>
		public ICommand CommandAutoSizeAfterRename
		{
			get { return _cmdAutoSizeAfterRename ?? (_cmdAutoSizeAfterRename = new RelayCommand(ActionAutoSizeAfterRename)); }
		}
		private void ActionAutoSizeAfterRename(object obj)
		{
			// These toggles only flip the flags. The refresh and rename handlers read them to
			// decide whether to auto-size columns.
			AutoSizeAfterRename = !AutoSizeAfterRename;
		}

		/// <Summary>
		/// Command - Auto SizeColumnWidth After Refresh
		/// </Summary>
		public ICommand CommandAutoSizeAfterRefresh
		{
			get { return _cmdAutoSizeAfterRefresh ?? (_cmdAutoSizeAfterRefresh = new RelayCommand(ActionAutoSizeAfterRefresh)); }
		}
		private void ActionAutoSizeAfterRefresh(object obj)
		{
			AutoSizeAfterRefresh = !AutoSizeAfterRefresh;
		}

		/// <Summary>
		/// Command - Manual Mode
		/// </Summary>
		public ICommand CommandFileMarkManual
		{
			get { return _cmdFileMarkManual ?? (_cmdFileMarkManual = new RelayCommand(ActionFileMarkManual)); }
		}
		private void ActionFileMarkManual(object obj)
		{
			// The mark-mode setters switch the session mode and, for the Changed and Selected
			// modes, immediately recompute marks.
			MarkMode_Manual = true;
		}

		/// <Summary>
		/// Command - Changed Mode
		/// </Summary>
		public ICommand CommandFileMarkChanged
		{
			get { return _cmdFileMarkChanged ?? (_cmdFileMarkChanged = new RelayCommand(ActionFileMarkChanged)); }
		}
		private void ActionFileMarkChanged(object obj)
		{
			MarkMode_Changed = true;
		}

		/// <Summary>
		/// Command - Show Rules Mark Selected
		/// </Summary>
		public ICommand CommandFileMarkSelected
		{
			get { return _cmdFileMarkSelected ?? (_cmdFileMarkSelected = new RelayCommand(ActionFileMarkSelected)); }
		}
		private void ActionFileMarkSelected(object obj)
		{
			MarkMode_Selected = true;
		}

		/// <Summary>
		/// Command - Mark All
		/// </Summary>
		public ICommand CommandFileListMarkAll
		{
			get { return _cmdFileListMarkAll ?? (_cmdFileListMarkAll = new RelayCommand(ActionFileListMarkAll, CanFileListMarkAll)); }
		}
		private void ActionFileListMarkAll(object obj)
		{
			Files_MarkAll(true);
		}

		private bool CanFileListMarkAll(object obj)
		{
			// Explicit marking commands work only in manual mode. In the other modes, marks are
			// recalculated automatically from changes or from the grid selection.
			if(_sessionCurrent.RenameFiles.Count == 0)
			{
				return false;
			}

			return MarkMode_Manual;
		}

		/// <Summary>
		/// Command - Unmark All
		/// </Summary>
		public ICommand CommandFileListUnmarkAll
		{
			get { return _cmdFileListUnmarkAll ?? (_cmdFileListUnmarkAll = new RelayCommand(ActionFileListUnmarkAll, CanFileListUnmarkAll)); }
		}
		private void ActionFileListUnmarkAll(object obj)
		{
			Files_MarkAll(false);
		}

		private bool CanFileListUnmarkAll(object obj)
		{
			if(_sessionCurrent.RenameFiles.Count == 0)
			{
				return false;
			}

			return MarkMode_Manual;
		}

		/// <Summary>
		/// Command - Mark Selected
		/// </Summary>
		public ICommand CommandFileListMarkSelected
		{
			get { return _cmdFileListMarkSelected ?? (_cmdFileListMarkSelected = new RelayCommand(ActionFileListMarkSelected, CanFileListMarkSelected)); }
		}
		private void ActionFileListMarkSelected(object obj)
		{
			// The second argument keeps existing marks on unselected files, so this adds the
			// selection to whatever was already marked.
			Files_MarkSelection(true, true);
		}

		private bool CanFileListMarkSelected(object obj)
		{
			if(_sessionCurrent.RenameFiles.Count == 0)
			{
				return false;
			}

			return MarkMode_Manual;
		}

		/// <Summary>
		/// Command - Unmark Selected
		/// </Summary>
		public ICommand CommandFileListUnmarkSelected
		{
			get { return _cmdFileListUnmarkSelected ?? (_cmdFileListUnmarkSelected = new RelayCommand(ActionFileListUnmarkSelected, CanFileListUnmarkSelected)); }
		}
		private void ActionFileListUnmarkSelected(object obj)
		{
			// Clears marks on the selected files only; marks on other files are kept.
			Files_MarkSelection(false, true);
		}

		private bool CanFileListUnmarkSelected(object obj)
		{
			if(_sessionCurrent.RenameFiles.Count == 0)
			{
				return false;
			}

			return MarkMode_Manual;
		}

		/// <Summary>
		/// Command - Mark Changed
		/// </Summary>
		public ICommand CommandFileListMarkChanged
		{
			get { return _cmdFileListMarkChanged ?? (_cmdFileListMarkChanged = new RelayCommand(ActionFileListMarkChanged, CanFileListMarkChanged)); }
		}
		private void ActionFileListMarkChanged(object obj)
		{
			Files_MarkChanged();
		}

		private bool CanFileListMarkChanged(object obj)
		{
			if(_sessionCurrent.RenameFiles.Count == 0)
			{
				return false;
			}

			return MarkMode_Manual;
		}

		/// <Summary>
		/// Command - Select all
		/// </Summary>
		public ICommand CommandFileListSelectAll
		{
			get { return _cmdFileListSelectAll ?? (_cmdFileListSelectAll = new RelayCommand(ActionFileListSelectAll, CanFileListSelectAll)); }
		}
		private void ActionFileListSelectAll(object obj)
		{
			// Assigned through the Selection property so Selected mark mode re-marks files to
			// match.
			Selection = CellSelection.AllRange(true);
		}

		private bool CanFileListSelectAll(object obj)
		{
			return _fileListView.Count > 0;
		}

		/// <Summary>
		/// Command - Select none
		/// </Summary>
		public ICommand CommandFileListSelectNone
		{
			get { return _cmdFileListSelectNone ?? (_cmdFileListSelectNone = new RelayCommand(ActionFileListSelectNone, CanFileListSelectNone)); }
		}
		private void ActionFileListSelectNone(object obj)
		{
			Selection = CellSelection.AllRange(false);
		}

		private bool CanFileListSelectNone(object obj)
		{
			return _fileListView.Count > 0;
		}

		/// <Summary>
		/// Command - Refresh
		/// </Summary>
		public ICommand CommandFileListRefresh
		{
			get { return _cmdFileListRefresh ?? (_cmdFileListRefresh = new RelayCommand(ActionFileListRefresh, CanFileListRefresh)); }
		}
		private void ActionFileListRefresh(object obj)
		{
			// Passing true forces a physical rescan of the folder, not just a reapplication of the
			// settings.
			FileList_Refresh(true);
		}
		private bool CanFileListRefresh(object obj)
		{
			return FileList_CanRefresh();
		}

		/// <Summary>
		/// Command - Copy Names
		/// </Summary>
		public ICommand CommandFileListCopyNames
		{
			get { return _cmdFileListCopyNames ?? (_cmdFileListCopyNames = new RelayCommand(ActionFileListCopyNames, CanFileListCopyNames)); }
		}
		private void ActionFileListCopyNames(object obj)
		{
			// Names come from the selected rows in grid order, one per line. The physical FileName
			// is used rather than the proposed new name.
			ClipboardHelper.SetText(string.Join(Environment.NewLine, Files_GetSelection().Select(file => file.Physical.FileName)));
		}

		private bool CanFileListCopyNames(object obj)
		{
			return HaveRowsSelected;
		}

		/// <Summary>
		/// Command - Files - Open Files
		/// </Summary>
		public ICommand CommandFileActionOpenFiles
		{
			get { return _cmdFileActionOpenFiles ?? (_cmdFileActionOpenFiles = new RelayCommand(FileActionOpenFiles, CanFileListActionOpenFiles)); }
		}
		private void FileActionOpenFiles(object obj)
		{
			File_OpenFiles();
		}

		private bool CanFileListActionOpenFiles(object obj)
		{
			return HaveRowsSelected;
		}

		/// <Summary>
		/// Command - Files - Open Folders
		/// </Summary>
		public ICommand CommandFileActionOpenFolders
		{
			get { return _cmdFileActionOpenFolders ?? (_cmdFileActionOpenFolders = new RelayCommand(FolderActionOpenFolders, CanFolderListActionOpenFolders)); }
		}
		private void FolderActionOpenFolders(object obj)
		{
			File_OpenFolders();
		}

		private bool CanFolderListActionOpenFolders(object obj)
		{
			return HaveRowsSelected;
		}

		/// <Summary>
		/// Command - Folder - Rename
		/// </Summary>
		public ICommand CommandFileActionRename
		{
			get { return _cmdFileActionRename ?? (_cmdFileActionRename = new RelayCommand(FolderActionRename, CanFolderListActionRename)); }
		}
		private void FolderActionRename(object obj)
		{
		}
		private bool CanFolderListActionRename(object obj)
		{
			return false;
		}

		/// <Summary>
		/// Command - Delete
		/// </Summary>
		public ICommand CommandFileActionDelete
		{
			get { return _cmdFileActionDelete ?? (_cmdFileActionDelete = new RelayCommand(FolderActionDelete, CanFolderListActionDelete)); }
		}
		private void FolderActionDelete(object obj)
		{
			// The count shown follows Files_GetSelectionCount, so a column or full selection
			// counts every row. Only OK or No is offered, without Cancel.
			MsgActionConfirmSingle confirmMessage = new MsgActionConfirmSingle()
			{
				Name = "Action Confirmation",
				Message = $"Are you sure you want to send the {Files_GetSelectionCount()} selected file(s) to the Recycle Bin ?",
				ShowCancel = false,
			};
			ApplicationInstance.Current.Mediator.SendOne(this, confirmMessage);

			if(confirmMessage.Proceed)
			{
				File_Delete();
			}
		}
		private bool CanFolderListActionDelete(object obj)
		{
			return HaveRowsSelected;
		}
		/// <Summary>
		/// Command - Move
		/// </Summary>
		public ICommand CommandFileActionMove
		{
			get { return _cmdFileActionMove ?? (_cmdFileActionMove = new RelayCommand(FolderActionMove, CanFolderListActionMove)); }
		}
		private void FolderActionMove(object obj)
		{

			MsgShowOpenFolder messageLoad = new MsgShowOpenFolder()
			{
				Description = "Choose Destination Folder",
				SelectedPath = this.AppFacilities.GetLastLocation("Application/LastFolderOpened", Environment.SpecialFolder.Personal),
			};

			if(ApplicationInstance.Current.Mediator.SendOne(this, messageLoad) == true && messageLoad.Proceed == true)
			{
				this.AppFacilities.UpdateLastLocation("Application/LastFolderOpened", messageLoad.SelectedPath);
				// The same helper serves Move and Copy; true here moves the files and the Copy
				// command passes false.
				File_Move(messageLoad.SelectedPath, true);
			}
		}
		private bool CanFolderListActionMove(object obj)
		{
			return HaveRowsSelected;
		}
		/// <Summary>
		/// Command - Copy
		/// </Summary>
		public ICommand CommandFileActionCopy
		{
			get { return _cmdFileActionCopy ?? (_cmdFileActionCopy = new RelayCommand(FolderActionCopy, CanFolderListActionCopy)); }
		}
		private void FolderActionCopy(object obj)
		{
			MsgShowOpenFolder messageLoad = new MsgShowOpenFolder()
			{
				Description = "Choose Destination Folder",
				SelectedPath = this.AppFacilities.GetLastLocation("Application/LastFolderOpened", Environment.SpecialFolder.Personal),
			};

			if(ApplicationInstance.Current.Mediator.SendOne(this, messageLoad) == true && messageLoad.Proceed == true)
			{
				this.AppFacilities.UpdateLastLocation("Application/LastFolderOpened", messageLoad.SelectedPath);
				File_Move(messageLoad.SelectedPath, false);
			}
		}
		private bool CanFolderListActionCopy(object obj)
		{
			return HaveRowsSelected;
		}

		/// <Summary>
		/// Command - Show Instruction
		/// </Summary>
		public ICommand CommandShowInstruction
		{
			get { return _cmdShowInstruction ?? (_cmdShowInstruction = new RelayCommand(ActionShowInstruction)); }
		}
		private void ActionShowInstruction(object obj)
		{
			CurrentEditorPanel = new RuleEditor_HomeModel();
		}

		/// <Summary>
		/// Command - Show Rename
		/// </Summary>
		public ICommand CommandShowRename
		{
			get { return _cmdShowRename ?? (_cmdShowRename = new RelayCommand(ActionShowRename, ActionCanShowRename)); }
		}
		private void ActionShowRename(object objParams)
		{
			// The progress view runs the rename against the session. Columns are resized and
			// redrawn only when it reports success.
			bool? result = ViewManager.ShowViewInline<WindowProgressModel>(this, vm => { vm.Session = _sessionCurrent; });

			if(result == true)
			{
				GridAutoSizeAll();
				GridRedrawAll();
			}
		}

		private bool ActionCanShowRename(object objParam)
		{
			// Rename needs the session to allow renaming under the current licence mode and at
			// least one file with a rename pending.
			if(!_sessionCurrent.CanRename(AppLicenses.ApplicationMode))
			{
				return false;
			}

			return _sessionCurrent.RenameFiles.RenameCount > 0;
		}

		/// <Summary>
		/// Command - Show Files  Show Source Drop
		/// </Summary>
		public RelayCommand CommandDropSource
		{
			get { return _cmdDropSource ?? (_cmdDropSource = new RelayCommand(ActionDropSource, CanDropSource)); }
		}
		private void ActionDropSource(object objParams)
		{
			// Only a drop of exactly one path is handed to the window manager service. Multi-item
			// drops are ignored, and CanDropSource rejects them the same way.
			if(objParams is IDataObject data)
			{
				if(data.GetDataPresent(DataFormats.FileDrop))
				{
					string[] fileNameList = data.GetData(DataFormats.FileDrop) as string[];
					if(fileNameList?.Length == 1)
					{
						_windowManagerService.ProcessFileList(fileNameList, this);
					}
				}
			}
		}
		private bool CanDropSource(object objParams)
		{
			if(objParams is IDataObject data)
			{
				if(data.GetDataPresent(DataFormats.FileDrop))
				{
					string[] fileNameList = data.GetData(DataFormats.FileDrop) as string[];
					return (fileNameList?.Length == 1);
				}
			}
			return false;
		}

		/// <Summary>
		/// Command - MessageBar Close
		/// </Summary>
		public ICommand CommandMessageBarClose
		{
			get { return _cmdMessageBarClose ?? (_cmdMessageBarClose = new RelayCommand(ActionMessageBarClose, CanMessageBarClose)); }
		}
		private void ActionMessageBarClose(object objParam)
		{
			_messageBarHostModel.CloseMessageBar();
		}
		private bool CanMessageBarClose(object objParam)
		{
			if(_messageBarHostModel == null)
			{
				return false;
			}
			// Close is enabled only while a message is on the bar.
			return _messageBarHostModel.HaveMessage;
		}

		/// <Summary>
		/// Command - Show Options
		/// </Summary>
		public ICommand CommandActionOptions
		{
			get { return _cmdShowOptions ?? (_cmdShowOptions = new RelayCommand(ActionOptions)); }
		}
		private void ActionOptions(object objParam)
		{
			Options_Show();
		}

		/// <Summary>
		/// Command - Show About
		/// </Summary>
		public ICommand CommandActionAbout
		{
			get { return _cmdShowAbout ?? (_cmdShowAbout = new RelayCommand(ActionAbout)); }
		}
		private void ActionAbout(object obj)
		{
			// These messages bubble up to an outer handler that shows the shared application
			// dialogs.
			this.SendMessageBubbleOne<MsgShowAbout>(new MsgShowAbout(), true);
		}

		/// <Summary>
		/// Command - Show Network Check
		/// </Summary>
		public ICommand CommandCheckNetwork
		{
			get { return _cmdCheckNetwork ?? (_cmdCheckNetwork = new RelayCommand(ActionCheckNetwork)); }
		}
		private void ActionCheckNetwork(object objParam)
		{
			this.SendMessageBubbleOne<MsgShowCheckNetwork>(new MsgShowCheckNetwork(true), true);
		}

		/// <Summary>
		/// Command - Show Version Check
		/// </Summary>
		public ICommand CommandCheckVersion
		{
			get { return _cmdCheckVersion ?? (_cmdCheckVersion = new RelayCommand(ActionCheckVersion)); }
		}
		private void ActionCheckVersion(object objParam)
		{
			this.SendMessageBubbleOne<MsgShowCheckVersion>(new MsgShowCheckVersion(), true);
		}

		/// <Summary>
		/// Command - Show License Manage
		/// </Summary>
		public ICommand CommandActionManageLicenses
		{
			get { return _cmdShowLicenseManage ?? (_cmdShowLicenseManage = new RelayCommand(ActionManageLicenses)); }
		}
		private void ActionManageLicenses(object obj)
		{
			this.SendMessageBubbleOne<MsgShowManageLicenses>(new MsgShowManageLicenses(), true);
		}

		/// <Summary>
		/// Command - Operation Cancel
		/// </Summary>
		public ICommand CommandCancelOperation
		{
			get { return _cmdCancelOperation ?? (_cmdCancelOperation = new RelayCommand(ActionCancelOperation, CanCancelOperation)); }
		}
		private void ActionCancelOperation(object objParams)
		{
			// The parameter is the notification tracker row, and it cancels the background task it
			// tracks. CanCancelOperation enables this only while that task is still active.
			NotificationTracker tracker = objParams.GetParameter<NotificationTracker>();
			if(tracker?.Tracker != null)
			{
				tracker.Tracker.Cancel();
			}
		}

		private bool CanCancelOperation(object objParams)
		{
			NotificationTracker tracker = objParams.GetParameter<NotificationTracker>();
			return tracker?.Tracker != null && tracker.Tracker.IsActive();
		}

		/// <Summary>
		/// Command - Close Notification
		/// </Summary>
		public ICommand CommandCloseNotification
		{
			get { return _cmdCloseNotification ?? (_cmdCloseNotification = new RelayCommand(ActionCloseNotification, CanCloseNotification)); }
		}
		private void ActionCloseNotification(object objParams)
		{
			NotificationMessage model = objParams.GetParameter<NotificationMessage>();
			if(model != null)
			{
				// The message is hidden, not removed. The timer's purge drops it later.
				model.IsVisible = false;
			}
		}

		private bool CanCloseNotification(object objParams)
		{
			NotificationMessage model = objParams.GetParameter<NotificationMessage>();
			return model != null && model.IsVisible;
		}

		#endregion

		#region Constructor

		/// <Summary>
		/// Constructor - Default
		/// </Summary>
		public WindowMainModel()
			: base()
		{
			// TryLocate is used because the update service is optional; a null result is checked
			// in OnViewActivated. The window manager, by contrast, is required.
			_appUpdateService = ApplicationInstance.Current.Services.TryLocate<IAppUpdateService>();

			_windowManagerService = ApplicationInstance.Current.Services.Locate<IFileWranglerWindowManagerService>();
			_messageBarHostModel = new MessageBarHostModel(this);


			// Task events from the shared processor feed the notification area. These handlers are
			// removed again in DisposeObject.
			SharedResources.SharedProcessor.TaskStarting += Processor_TaskStarting;
			SharedResources.SharedProcessor.TaskComplete += Processor_TaskComplete;

			_sessionCurrent = new Session(SharedResources.SharedProcessor, true);

			_viewGridModel = new FileListGridModel(this);
			_fileListView = new FileListViewCollection();
			// The data flows session → file list view → grid model, so the grid renders whatever
			// files the session currently holds.
			_fileListView.Files = _sessionCurrent;
			_viewGridModel.DataSource = _fileListView;

			// Create the View Manager
			_viewOperationRules = new BoundItemCollectionSelect<FileWranglerule, ItemSelect<FileWranglerule>>(rule => new ItemSelect<FileWranglerule>(rule));
			// The default CollectionView of the wrapper list is exposed for binding as
			// ViewOperationRules.
			_collectionViewRules = (CollectionView)CollectionViewSource.GetDefaultView(_viewOperationRules);
			_viewOperationRules.SelectionChanged += _viewOperationRules_SelectionChanged;

			_viewOperationRules.CollectionChanged += _viewCollectionChanged;

			// The timer is not started in the designer, which prevents startup services and the
			// rule-set load from running at design time.
			if(!EnvironmentHelper.InDesignMode())
			{
				_timerUpdate.Tick += _timerUpdate_Tick;
				_timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
				_timerUpdate.IsEnabled = true;

			}

			// The session is put on hold here and released at the end of the constructor.
			// Settings_Load sets several location properties, each of which calls
			// FileList_Refresh, and this hold/release pair brackets all of them.
			_sessionCurrent.RefreshHold();
			_sessionCurrent.FileRefreshBegin += CurrentFiles_BeforeRefresh;
			_sessionCurrent.FileRefreshEnd += CurrentFiles_AfterRefresh;
			_sessionCurrent.RulesApplyNamesBegin += CurrentFiles_BeforeRulesApplied;
			_sessionCurrent.RulesApplyNamesEnd += CurrentFiles_AfterRulesApplied;
			_sessionCurrent.RenameFilesChanged += CurrentFiles_MarkChanged;
			_sessionCurrent.RuleSetAttached += CurrentFiles_RuleSetAttached;
			_sessionCurrent.RuleSetDetached += CurrentFiles_RuleSetDetached;

			// Settings are restored while no rule set exists, so FileList_Refresh has no effect
			// yet. After RuleSet_New, the FileList_Refresh call pushes the restored location into
			// the session.
			Settings_Load();

			if(RuleSet_IsEmpty() == true)
			{
				RuleSet_New();
			}

			FileList_Refresh(false);
			_sessionCurrent.RefreshRelease();
		}
		#endregion

		#region Properties

		/// <Summary>
		/// Property - Instance Title
		/// </Summary>
		public string InstanceTitle
		{
			get
			{
				return _strInstanceTitle;
			}
			private set
			{
				SetAndNotify(ref _strInstanceTitle, value);
			}
		}

		/// <Summary>
		/// Property - Ruleset Title
		/// </Summary>
		public string RulesetTitle
		{
			get
			{
				return _strRuleSetTitle;
			}
			private set
			{
				SetAndNotify(ref _strRuleSetTitle, value);
			}
		}

		/// <Summary>
		/// Property - MessageBar
		/// </Summary>
		public MessageBarHostModel MessageBar
		{
			get
			{
				return _messageBarHostModel;
			}
		}


		private IFileWranglerResourceService SharedResources
		{
			get
			{
				// Located on first use and cached, so the constructor can reach the shared
				// processor through it.
				return _sharedResource ?? (_sharedResource = ApplicationInstance.Current.Services.Locate<IFileWranglerResourceService>());
			}
		}

		/// <Summary>
		/// Property - Mode
		/// </Summary>
		public FileMarkMode FileMarkMode
		{
			get
			{
				return _sessionCurrent.FileMarkMode;
			}
		}

		/// <Summary>
		/// Property - Location Directory
		/// </Summary>
		public string LocationDirectory
		{
			get
			{
				return _locationDirectory;
			}
			set
			{
				// SetAndNotify returns true only when the text changed. The file list then
				// refreshes only if the trimmed path differs from the validated one and exists.
				if(SetAndNotify(ref _locationDirectory, value))
				{
					if(FileList_SetCurrentLocation(_locationDirectory))
					{
						FileList_Refresh(false);
					}
				}
			}
		}

		/// <Summary>
		/// Property - Location Type
		/// </Summary>
		public FileSystemFilter LocationType
		{
			get
			{
				return _locationType;
			}
			set
			{
				if(SetAndNotify(ref _locationType, value))
				{
					FileList_Refresh(false);
				}
			}
		}

		/// <Summary>
		/// Property - Location Filter
		/// </Summary>
		public string LocationFilter
		{
			get
			{
				return _locationFilter;
			}
			set
			{
				if(SetAndNotify(ref _locationFilter, value))
				{
					FileList_Refresh(false);
				}
			}
		}

		/// <Summary>
		/// Property - Location Sub Dir
		/// </Summary>
		public bool LocationIncludeSubDirectories
		{
			get
			{
				return _locationIncludeSubDirectories;
			}
			set
			{
				if(SetAndNotify(ref _locationIncludeSubDirectories, value))
				{
					FileList_Refresh(false);
				}
			}
		}

		/// <Summary>
		/// Property - Location Depth
		/// </Summary>
		public int LocationDepth
		{
			get
			{
				return _locationDepth;
			}
			set
			{
				// The depth is clamped before it is stored. For example, 250 becomes 100 and -3
				// becomes 0.
				value = Math.Max(0, value);
				value = Math.Min(100, value);
				if(SetAndNotify(ref _locationDepth, value))
				{
					FileList_Refresh(false);
				}
			}
		}

		/// <Summary>
		/// Property - List of location types
		/// </Summary>
		public IEnumerable<ListEntry<FileSystemFilter>> LocationTypes
		{
			get
			{
				// The list of display entries for every FileSystemFilter value, for the
				// location-type picker.
				return Enum<FileSystemFilter>.GetDisplayList();
			}
		}


		/// <Summary>
		/// Property - Manual Mark Mode
		/// </Summary>
		public bool MarkMode_Manual
		{
			get
			{
				return _sessionCurrent.FileMarkMode ==  FileMarkMode.Manual;
			}
			set
			{
				// The mode changes only when the requested value differs from the current state.
				// All three flags are re-raised because they read the same session mode and work
				// like a radio group.
				if(value != MarkMode_Manual)
				{
					_sessionCurrent.FileMarkMode = FileMarkMode.Manual;
					RaisePropertyChanged(nameof(MarkMode_Manual));
					RaisePropertyChanged(nameof(MarkMode_Changed));
					RaisePropertyChanged(nameof(MarkMode_Selected));

				}
			}
		}

		/// <Summary>
		/// Property - Changed Mark Mode
		/// </Summary>
		public bool MarkMode_Changed
		{
			get
			{
				return _sessionCurrent.FileMarkMode == FileMarkMode.Changed;
			}
			set
			{
				if(value != MarkMode_Changed)
				{
					_sessionCurrent.FileMarkMode = FileMarkMode.Changed;
					// Entering Changed mode marks exactly the files whose names will change.
					Files_MarkChanged();
					RaisePropertyChanged(nameof(MarkMode_Manual));
					RaisePropertyChanged(nameof(MarkMode_Changed));
					RaisePropertyChanged(nameof(MarkMode_Selected));
				}
			}
		}

		/// <Summary>
		/// Property - Mark Mode Selected
		/// </Summary>
		public bool MarkMode_Selected
		{
			get
			{
				return _sessionCurrent.FileMarkMode == FileMarkMode.Selected;
			}
			set
			{
				if(value != MarkMode_Selected)
				{
					_sessionCurrent.FileMarkMode = FileMarkMode.Selected;
					// Entering Selected mode marks the selected rows and unmarks everything else,
					// because the second argument is false.
					Files_MarkSelection(true, false);
					RaisePropertyChanged(nameof(MarkMode_Manual));
					RaisePropertyChanged(nameof(MarkMode_Changed));
					RaisePropertyChanged(nameof(MarkMode_Selected));
				}
			}
		}

		/// <Summary>
		/// Property - Auto SizeColumnWidth After Rename
		/// </Summary>
		public bool AutoSizeAfterRename
		{
			get
			{
				return _autoSizeAfterRename;
			}
			set
			{
				SetAndNotify(ref _autoSizeAfterRename, value);
			}
		}

		/// <Summary>
		/// Property - Auto SizeColumnWidth After Refresh
		/// </Summary>
		public bool AutoSizeAfterRefresh
		{
			get
			{
				return _autoSizeAfterRefresh;
			}
			set
			{
				SetAndNotify(ref _autoSizeAfterRefresh, value);
			}
		}

		/// <Summary>
		/// Property - Grid View Model
		/// </Summary>
		public FileListGridModel GridView
		{
			get
			{
				return _viewGridModel;
			}
		}

		public CellSelection Selection
		{
			get
			{
				return _cellSelection;
			}
			set
			{
				// Null is ignored so _cellSelection always holds an object.
				if(value == null)
				{
					return;
				}

				if(SetAndNotify(ref _cellSelection, value))
				{
					// In Selected mode, marks follow the grid selection on every change.
					if(_sessionCurrent.FileMarkMode == FileMarkMode.Selected)
					{
						Files_MarkSelection(true, false);
					}
				}
			}
		}

		/// <Summary>
		/// Property - Visible Range
		/// </Summary>
		public CellRect VisibleRange
		{
			get
			{
				return _visibleRange;
			}
			set
			{
				SetAndNotify(ref _visibleRange, value);
			}
		}

		/// <Summary>
		/// Property - Have Rows Selected
		/// </Summary>
		public bool HaveRowsSelected
		{
			get
			{
				return _cellSelection.IsEmpty() == false;
			}
		}

		/// <Summary>
		/// Property - Ruleset Collection
		/// </Summary>
		public BoundCollection<FileInfo> RuleSetCollection
		{
			get { return _ruleSetCollection; }
		}

		/// <Summary>
		/// Property - Renaming Cleaner
		/// </Summary>
		public RenamingRules RuleSet
		{
			get
			{
				return _renamingRules;
			}
			set
			{
				// Assigning the same rule set again does nothing, so the editor panel and adaptor
				// are not rebuilt needlessly.
				if(!Equals(_renamingRules, value))
				{
					if(_renamingRules != null)
					{
						// The old set is unhooked and its adaptor disposed, so edits to the
						// previous rules no longer update the view or the title.
						_renamingRules.RenamingRuleChanged -= _dataCleaner_RenamingRuleChanged;
						if(_viewOperationSyncAdaptor != null)
						{
							_viewOperationSyncAdaptor.Dispose();
							_viewOperationSyncAdaptor = null;
						}
					}


					_renamingRules = value;

					if(_renamingRules != null)
					{
						// The new adaptor fills _viewOperationRules from the new rules and keeps
						// it in step with later changes.
						_viewOperationSyncAdaptor = new ObservableToBoundAdaptor<FileWranglerule, ItemSelect<FileWranglerule>>(_renamingRules.Rules, _viewOperationRules, true);
						_renamingRules.RenamingRuleChanged += _dataCleaner_RenamingRuleChanged;
					}

					// The session is given the same object so file names are computed from the
					// rules shown in the editor.
					_sessionCurrent.RuleSet = _renamingRules;

					RaisePropertyChanged(nameof(ViewOperationRules));
					RaisePropertyChanged(nameof(HaveCleaner));
					Application_UpdateTitle();

					// Each swap resets the centre panel to the home view. The setter disposes the
					// old editor.
					CurrentEditorPanel = new RuleEditor_HomeModel();
				}
			}
		}

		/// <Summary>
		/// Property - Have Operation Cleaner
		/// </Summary>
		public bool HaveCleaner
		{
			get { return _renamingRules != null; }
		}

		/// <Summary>
		/// Property - Renaming Cleaner changed ?
		/// </Summary>
		public bool HasRenamingRuleChanged
		{
			// False when no rule set is loaded.
			get { return _renamingRules?.HasChanged() == true; }
		}

		public CollectionView ViewOperationRules
		{
			get
			{
				return _collectionViewRules;
			}
		}

		/// <Summary>
		/// Property - Current Editor Panel
		/// </Summary>
		public IEditorPanel CurrentEditorPanel
		{
			get
			{
				return _currentCenterPanel;
			}
			private set
			{
				// The previous panel is disposed before it is replaced, so its own subscriptions
				// end when the user moves to another rule or set.
				if(!Equals(_currentCenterPanel, value))
				{
					if(_currentCenterPanel != null)
					{
						_currentCenterPanel.Dispose();
						_currentCenterPanel = null;
					}

					_currentCenterPanel = value;

					// The selection-derived properties are re-raised alongside the panel, because
					// the views bound to them change together.
					RaisePropertyChanged(nameof(EditRuleSelected));
					RaisePropertyChanged(nameof(EditRulesSelected));
					RaisePropertyChanged(nameof(CurrentEditorPanel));
				}
			}
		}

		/// <Summary>
		/// Property - Rule selected for editing
		/// </Summary>
		public FileWranglerule EditRuleSelected
		{
			get
			{
				// Null when nothing is selected or the view list does not exist.
				return _viewOperationRules?.FirstSelectedItem<FileWranglerule>();
			}
		}

		/// <Summary>
		/// Property - Have Renaming Rules Selected
		/// </Summary>
		public bool HaveRulesSelected
		{
			get
			{
				return _viewOperationRules.SelectedCount > 0;
			}
		}

		/// <Summary>
		/// Property - Rule(s) selected
		/// </Summary>
		public FileWranglerule[] EditRulesSelected
		{
			get
			{
				return _viewOperationRules?.GetSelectedItems<FileWranglerule>().ToArray();
			}
		}

		/// <Summary>
		/// Property - Height for Quick Panel
		/// </Summary>
		public GridLength QuickPanelHeight
		{
			get
			{
				return _intQuickPanelHeight;
			}
			set
			{
				// Heights below 165 are raised to 165. For example, dragging to 120 stores 165.
				if(value.Value < 165)
				{
					value = new GridLength(165);
				}
				SetAndNotify(ref _intQuickPanelHeight, value);
			}
		}

		/// <Summary>
		/// Gets the Status Message
		/// </Summary>
		public int StatusFileCount
		{
			get
			{
				return _fileListView.Count;
			}
		}

		/// <Summary>
		/// Gets the Status Message
		/// </Summary>
		public int StatusNewNameCount
		{
			get
			{
				// The status counters are read live from the session's rename list.
				// Application_UpdateStatus re-raises them after refreshes and mark changes.
				return _sessionCurrent.RenameFiles.ChangeCount;
			}
		}

		/// <Summary>
		/// Gets the Status Message
		/// </Summary>
		public int StatusFileMarked
		{
			get
			{
				return _sessionCurrent.RenameFiles.MarkCount;
			}
		}

		/// <Summary>
		/// Gets the Status Message
		/// </Summary>
		public int StatusFilesRenamed
		{
			get
			{
				return _sessionCurrent.RenameFiles.RenameCount;
			}
		}

		/// <Summary>
		/// Gets the Notification Collection
		/// </Summary>
		public NotificationCollection NotificationCollection
		{
			get
			{
				return _notificationCollection;
			}
		}

		/// <Summary>
		/// Gets whether notifications are shown
		/// </Summary>
		public bool HaveNotifications
		{
			get
			{
				return _notificationCollection.ShowNotifications;
			}
		}

		#endregion

		#region Methods

		public bool IsCurrentLocation(string strCheck)
		{
			// The comparison ignores case against the validated directory, which is empty when the
			// location is invalid.
			return string.Compare(_locationDirectoryValid, strCheck, StringComparison.OrdinalIgnoreCase) == 0;
		}

		public void OpenShortCut(ShortCut scOpen)
		{
			// The backing fields are written directly so each assignment does not trigger its own
			// refresh. The later LocationDirectory set and the change notifications publish them
			// together.
			if(scOpen.HaveFilter())
			{
				_locationFilter = scOpen.FileFilter.Filter;
			}

			if(scOpen.EntityFilter.HasValue)
			{
				_locationType = scOpen.EntityFilter.GetValueOrDefault();
			}

			if(scOpen.DirectoryDepth.HasValue)
			{
				// A depth of -1 means no subdirectories, matching the value FileList_Refresh
				// sends. A depth of 0 or less keeps the UI depth at 1; for example, -1 gives
				// include=false and depth 1, while 3 gives include=true and depth 3.
				_locationIncludeSubDirectories = scOpen.DirectoryDepth.GetValueOrDefault() > -1;
				_locationDepth = (scOpen.DirectoryDepth.GetValueOrDefault() > 0) ? scOpen.DirectoryDepth.Value : 1;
			}

			// The rule set is opened before the directory is set, so the refresh triggered by
			// LocationDirectory runs with the shortcut's rules. A bare name resolves inside the
			// rule-set folder.
			RuleSet_Open(scOpen.RuleSet);
			LocationDirectory = scOpen.DirectoryPath;

			RaisePropertyChanged(nameof(LocationType));
			RaisePropertyChanged(nameof(LocationFilter));
			RaisePropertyChanged(nameof(LocationIncludeSubDirectories));
			RaisePropertyChanged(nameof(LocationDepth));
		}


		/// <summary>
		/// Reset the height and widths of any resizable panes
		/// </summary>
		public void ResetPanelWidths()
		{
			// The field is written directly, bypassing the 165 minimum check; 300 is above it
			// anyway.
			_intQuickPanelHeight = new GridLength(300);
			RaisePropertyChanged(nameof(QuickPanelHeight));
		}

		/// <summary>
		/// Gets the check for closing contract
		/// The name of the contract type is resolved by convention. 
		/// </summary>
		public bool? CheckCloseState(object parameter)
		{
			// Closing is allowed only when RuleSet_CheckSave returns true. Both false and null map
			// to null, which tells the caller to keep the window open.
			bool? bCanClose = RuleSet_CheckSave();
			if(bCanClose == true)
			{
				return true;
			}
			return null;
		}
		#endregion

		#region Private : Controls - View - Grid

		/// <Summary>
		/// Method - Sort the datagrid
		/// </Summary>
		public void Grid_Sort(string sortProperty)
		{
			if(string.IsNullOrEmpty(sortProperty))
			{
				return;
			}

			// AddProperty reports whether the sort changed. Only then is the comparer attached,
			// the list re-sorted and the grid repainted.
			if(_fileListSort.AddProperty(sortProperty))
			{
				_fileListView.SortComparer = _fileListSort;
				_fileListView.Sort();
				_viewGridModel.InvalidateAll();
			}
		}

		/// <Summary>
		/// Method - Returns the sort direction for a property
		/// </Summary>
		public bool? Grid_GetSortDirection(string sortProperty)
		{
			if(string.IsNullOrEmpty(sortProperty))
			{
				return default;
			}
			// No attached comparer means the list is unsorted, so no direction is reported for any
			// property.
			if(_fileListView.SortComparer == null)
			{
				return default;
			}
			return _fileListSort.GetPropertyDirection(sortProperty);
		}

		/// <Summary>
		/// Method - Resets the sort direction
		/// </Summary>
		public void Grid_SortClear()
		{
			// Detaches the comparer so the list returns to unsorted; this runs before every file
			// refresh.
			_fileListView.SortComparer = null;
			_fileListView.Clear();
		}

		/// <Summary>
		/// Method - Reapply the grid formatting rules
		/// </Summary>
		public void GridAutoSizeAll()
		{
			_viewGridModel.AutoSizeColumns(true);
		}

		/// <Summary>
		/// Method - Reapply the grid formatting rules
		/// </Summary>
		public void GridRedrawAll()
		{
			_viewGridModel.InvalidateAll();
		}

		/// <Summary>
		/// Method - Selects all rows or columns
		/// </Summary>
		public void GridSelectAll(bool select)
		{
			// The grid selection helpers all go through Selection, so Selected mark mode stays in
			// sync whatever way the selection is made.
			Selection = CellSelection.AllRange(select);
		}

		/// <Summary>
		/// Method - Selects columns from the grid
		/// </Summary>
		public void GridSelectColumns(int column, int count)
		{
			Selection = CellSelection.ColumnRange(column, count);
		}

		/// <Summary>
		/// Method - Select rows from the grid
		/// </Summary>
		public void GridSelectRows(int row, int count)
		{
			Selection = CellSelection.RowRange(row, count);
		}

		/// <Summary>
		/// Method - Select cells from the grid
		/// </Summary>
		public void GridSelectCells(CellRect cellRect)
		{
			Selection = CellSelection.CellRange(cellRect);
		}

		/// <Summary>
		/// Method - Set the grids font size
		/// </Summary>
		public void GridSetFontSize(double newFontSize)
		{
			_viewGridModel.SetFontSize(newFontSize);
		}

		/// <Summary>
		/// Method - Gets the grids font size
		/// </Summary>
		public double GridGetFontSize()
		{
			return _viewGridModel.GetFontSize();
		}

		/// <Summary>
		/// Move the grid to a specified column 
		/// </Summary>
		public void GridGotoColumn(int column)
		{
			// Scrolls to a column by scrolling a cell that references only that column into view.
			_viewGridModel.ScrollModelIntoView(Cell.ColumnCell(column));
		}

		/// <Summary>
		/// Move the grid to a specified row
		/// </Summary>
		public void GridGotoRow(int row)
		{
			_viewGridModel.ScrollModelIntoView(Cell.RowCell(row));
		}

		/// <Summary>
		/// Move the grid to a specified cell
		/// </Summary>
		public void GridGotoCell(Cell cell)
		{
			_viewGridModel.ScrollModelIntoView(cell);
		}

		/// <Summary>
		/// Show a notification in the top message row
		/// </Summary>
		public void ShowNotification(Type typeSource, string message, MessageLevel messageLevel)
		{
			// Adding a notification re-enables the timer whenever there is something to show, so
			// expiry purging resumes.
			NotificationMessage model = new NotificationMessage(typeSource, message, messageLevel);
			_notificationCollection.Messages.Add(model);

			RaisePropertyChanged(nameof(HaveNotifications));
			_timerUpdate.IsEnabled = _notificationCollection.ShowNotifications;
		}

		/// <Summary>
		/// Show a notification in the top message row
		/// </Summary>
		public void ShowNotification(string uniqueTag, string message)
		{
			NotificationMessage entry = new NotificationMessage(uniqueTag, message);

			// Older messages with the same tag are removed first, so each tag has at most one
			// visible message.
			_notificationCollection.RemoveMessageTags(uniqueTag);
			_notificationCollection.Messages.Add(entry);

			RaisePropertyChanged(nameof(HaveNotifications));
			_timerUpdate.IsEnabled = _notificationCollection.ShowNotifications;
		}

		#endregion

		#region Private : Controls - View - Options

		/// <Summary>
		/// Method - Options Show Window
		/// </Summary>
		public void Options_Show()
		{
			OptionsParams optionsParams = new OptionsParams(AppFacilities.AppSettings, AppFacilities.UserSettings);

			// The options view edits the settings objects passed in. Only on an OK result are
			// environment, shared resources and defaults refreshed, and the settings saved.
			bool? result = base.ViewManager.ShowViewInline<WindowOptionsModel>(this, re => { re.Parameters = optionsParams; });

			if(result == true)
			{
				AppEnvironment.RefreshSettings();
				SharedResources.RefreshSettings();
				SharedResources.RefreshDefaultValues();
				AppFacilities.SaveSettings();
			}
		}
		#endregion

		#region Overrides

		protected override void DisposeObject()
		{
			// Every session handler added in the constructor is removed here, so the session no
			// longer calls into a disposed model.
			_sessionCurrent.FileRefreshBegin -= CurrentFiles_BeforeRefresh;
			_sessionCurrent.FileRefreshEnd -= CurrentFiles_AfterRefresh;
			_sessionCurrent.RulesApplyNamesBegin -= CurrentFiles_BeforeRulesApplied;
			_sessionCurrent.RulesApplyNamesEnd -= CurrentFiles_AfterRulesApplied;
			_sessionCurrent.RenameFilesChanged -= CurrentFiles_MarkChanged;
			_sessionCurrent.RuleSetAttached -= CurrentFiles_RuleSetAttached;
			_sessionCurrent.RuleSetDetached -= CurrentFiles_RuleSetDetached;

			if(!EnvironmentHelper.InDesignMode())
			{
				// Only unhooked outside design mode, matching the constructor, which hooked it
				// only there.
				_timerUpdate.Tick -= _timerUpdate_Tick;
				_timerUpdate.IsEnabled = false;
			}

			_viewOperationRules.SelectionChanged -= _viewOperationRules_SelectionChanged;
			_viewOperationRules.CollectionChanged -= _viewCollectionChanged;

			SharedResources.SharedProcessor.TaskStarting -= Processor_TaskStarting;
			SharedResources.SharedProcessor.TaskComplete -= Processor_TaskComplete;

			if(_messageBarHostModel != null)
			{
				// The current bar item is cleared before the host is dropped. After this, the
				// message-bar commands see a null host.
				_messageBarHostModel.CurrentBarItem = null;
				_messageBarHostModel = null;
			}
			_appUpdateService = null;

			// View settings are saved before base disposal, while ViewSettings is still available.
			Settings_Save();

			base.DisposeObject();
		}

		protected override void OnViewActivated()
		{
			// The new-version bar is shown when an update service exists, it says to show the
			// update and an update is available. PauseUpdate then stops it from repeating on the
			// next activation.
			if(_appUpdateService != null && _appUpdateService.ShouldShowUpdate() && _appUpdateService.HaveUpdate())
			{
				_messageBarHostModel.ShowNewVersionMessage();
				_appUpdateService.PauseUpdate();
			}

			// The clipboard is re-checked on activation because another application may have
			// changed it while this window was inactive; the paste commands depend on it.
			ClipboardManager.CheckClipboardData();
			base.OnViewActivated();
		}

		protected override void OnLicenseChanged(MsgLicenseChanged licenseChanged)
		{
			// The licence message is queued on the UI dispatcher rather than updated inline.
			Application.Current.Dispatcher.BeginInvoke(new Action(Application_UpdateMessage));
			base.OnLicenseChanged(licenseChanged);
		}
		#endregion

		#region Events
		private void _timerUpdate_Tick(object sender, EventArgs e)
		{
			// The first tick runs after the constructor, once the dispatcher is processing
			// messages. It starts the external product service and loads the rule-set folder list
			// one time only.
			if(_checkStartup == true)
			{
				_checkStartup = false;
				ApplicationInstance.Current.Services.Locate<IAppExternalProductService>().StartInitialise();
				RuleSet_Load();
			}

			// If notifications are set to expire then remove
			_notificationCollection.PurgeOldMessages(VisualTiming.TIME_KEEP_MESSAGES, VisualTiming.TIME_KEEP_WARNINGS);
			// Messages, warnings and task entries each expire after their own timing constant.
			_notificationCollection.PurgeOldTasks(VisualTiming.TIME_KEEP_TASKS);
			if(_notificationCollection.ShowNotifications == false)
			{
				// HaveNotifications is re-raised only when everything has been purged, which lets
				// the notification area hide.
				RaisePropertyChanged(nameof(HaveNotifications));
			}

			// Release the timer the moment it is no longer required
			if(_notificationCollection.ShowNotifications == false)
			{
				// The timer stops once nothing remains. ShowNotification and
				// Processor_TaskStartingSync turn it back on.
				_timerUpdate.IsEnabled = false;
			}
		}

		private void CurrentFiles_RuleSetAttached(object sender, RuleSetChangedEventArgs e)
		{
		}

		private void CurrentFiles_RuleSetDetached(object sender, RuleSetChangedEventArgs e)
		{
		}

		private void CurrentFiles_BeforeRefresh(object sender, FileRefreshEventArgs e)
		{
			// Session events may arrive off the UI thread. The handler re-enters itself through a
			// synchronous Invoke, so the grid is touched only on the dispatcher thread.
			if(!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					CurrentFiles_BeforeRefresh(sender, e);
				}));
				return;
			}

			// The sort is dropped before the file list is rebuilt.
			Grid_SortClear();
		}

		private void CurrentFiles_AfterRefresh(object sender, FileRefreshEventArgs e)
		{
			if(!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					CurrentFiles_AfterRefresh(sender, e);
				}));
				return;
			}

			// In Changed mode, marks are recomputed because the refreshed files may differ.
			if(_sessionCurrent.FileMarkMode == FileMarkMode.Changed)
			{
				Files_MarkChanged();
			}

			_viewGridModel.NotifyRefresh();
			// Auto-size after refresh happens only when the user option is on. Status counters and
			// the licence message are updated on every refresh.
			if(_autoSizeAfterRefresh == true)
			{
				GridAutoSizeAll();
			}

			Application_UpdateStatus();
			Application_UpdateMessage();
		}

		private void CurrentFiles_BeforeRulesApplied(object sender, EventArgs e)
		{
		}

		private void CurrentFiles_AfterRulesApplied(object sender, EventArgs e)
		{
			if(!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					CurrentFiles_AfterRulesApplied(sender, e);
				}));
				return;
			}

			// New names may have changed, so in Changed mode the marks are recalculated before the
			// redraw.
			if(_sessionCurrent.FileMarkMode == FileMarkMode.Changed)
			{
				Files_MarkChanged();
			}

			// The grid is always redrawn to show the new names; the column resize follows the
			// after-rename option.
			if(_autoSizeAfterRename == true)
			{
				GridAutoSizeAll();
			}
			GridRedrawAll();

			Application_UpdateStatus();
		}

		private void CurrentFiles_MarkChanged(object sender, EventArgs e)
		{
			// A mark change only needs a repaint and new counts, not a resize.
			GridRedrawAll();
			Application_UpdateStatus();
		}

		private void _dataCleaner_RenamingRuleChanged(object sender, RenamingRuleChangeEventArgs e)
		{
			switch(e.Action)
			{
				case RenamingRuleChangeAction.Added:
					{
						break;
					}

				case RenamingRuleChangeAction.Moved:
					{
						break;
					}

				case RenamingRuleChangeAction.Changed:
					{
						break;
					}

				case RenamingRuleChangeAction.Removed:
					{
						break;
					}
			}
			// Every rule change updates the title, so the changed marker appears as soon as the
			// rule set is edited.
			Application_UpdateTitle();
		}

		private void _viewOperationRules_SelectionChanged(BoundItemCollection<FileWranglerule, ItemSelect<FileWranglerule>> sender, BoundSelectChangeEventArgs<FileWranglerule> args)
		{
			// Ignores selection changes raised while the editor panel is being rebuilt.
			if(_selectionUpdating)
			{
				return;
			}

			try
			{
				_selectionUpdating = true;
				// The editor panel is rebuilt from the current selection count: home, single-rule
				// editor or multi-rule editor.
				SetEditingPanel<FileWranglerule>(sender as IBoundItemCollectionSelect);
			}
			finally
			{
				_selectionUpdating = false;
			}
		}

		private void _viewCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ISelectableItem FirstRecord;
			switch(e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					{
						// Outside undo/redo, the first added item is selected. With ClearSelection
						// called before adds, this leaves the new rule selected and opens its
						// editor. During undo/redo, the selection is driven by the Redo_* helpers
						// instead.
						if(_renamingRules.UndoBroker.UndoRedo == false)
						{
							FirstRecord = GetFirstNewItem<ISelectableItem>(e);
							if(FirstRecord != null)
							{
								FirstRecord.IsSelected = true;
							}
						}
						break;
					}

				case NotifyCollectionChangedAction.Remove:

					// If the removed item was selected, its editor would refer to a removed rule,
					// so the panel is cleared.
					FirstRecord = GetFirstOldItem<ISelectableItem>(e);
					if(FirstRecord != null &&
					   FirstRecord.IsSelected)
					{
						CurrentEditorPanel = null;
					}

					break;
			}
		}

		private void Processor_TaskStarting(Background sender, TaskEventEventArgs args)
		{
			// Processor events are posted asynchronously to the UI dispatcher; the *Sync methods
			// do the UI work there.
			Action<TaskEventEventArgs> action = Processor_TaskStartingSync;
			Application.Current.Dispatcher.BeginInvoke(action, args);
		}
		private void Processor_TaskStartingSync(TaskEventEventArgs args)
		{
			// Each started task gets a tracker row, and the timer is switched on so the row can
			// later be purged.
			_notificationCollection.Trackers.Add(new NotificationTracker(args.Tracker));

			RaisePropertyChanged(nameof(HaveNotifications));
			_timerUpdate.IsEnabled = _notificationCollection.ShowNotifications;
		}

		private void Processor_TaskComplete(Background sender, TaskEventEventArgs args)
		{
			Action<TaskEventEventArgs> action = Processor_TaskCompleteSync;
			Application.Current.Dispatcher.BeginInvoke(action, args);
		}

		private void Processor_TaskCompleteSync(TaskEventEventArgs args)
		{
			// Completion forces WPF to re-evaluate CanExecute, so buttons that depend on task
			// state update without user input.
			CommandManager.InvalidateRequerySuggested();
		}

		#endregion

		#region Private : Application - Helpers

		/// <Summary>
		/// Method - Update the Title of the Window
		/// </Summary>
		private void Application_UpdateTitle()
		{
			string Filename = string.Empty;
			bool Changed = false;

			// With no rule set the title uses an empty name and unchanged state.
			if(_sessionCurrent.RuleSet != null)
			{
				Filename = _sessionCurrent.RuleSet.Name;
				Changed = _sessionCurrent.RuleSet.HasChanged();
			}

			InstanceTitle = TitleHelper.MakeApplicationTitle("Garridor File Wrangler", Filename, Changed);
			RulesetTitle = TitleHelper.MakeFileTitle("Ruleset", Filename, Changed);
		}

		/// <Summary>
		/// Method - Update the Grid
		/// </Summary>
		private void Application_UpdateStatus()
		{
			RaisePropertyChanged(nameof(StatusFileCount));
			RaisePropertyChanged(nameof(StatusFileMarked));
			RaisePropertyChanged(nameof(StatusFilesRenamed));
			RaisePropertyChanged(nameof(StatusNewNameCount));
		}

		/// <Summary>
		/// Method - Update the Registered Message
		/// </Summary>
		private void Application_UpdateMessage()
		{
			// FileWrangler Lite
			if(!_sessionCurrent.CanRename(AppLicenses.ApplicationMode))
			{
				// When the licence mode does not allow renaming the current files, an upgrade
				// message is shown in the document area; otherwise the message is cleared.
				DocumentFileMacros.Document_ShowMessage(ViewManager, this, "Garridor File Wrangler LITE can process a maximum of 75 files.\nGet Garridor File Wrangler PRO for full usage.");
			}
			else
			{
				DocumentFileMacros.Document_ShowMessage(ViewManager, this, string.Empty);
			}
		}
		#endregion

		#region Private : Files - Collection

		/// <Summary>
		/// Method - Set the Currently Selected Directory
		/// </Summary>
		private bool FileList_SetCurrentLocation(string strNewLocation)
		{
			// Trailing separators are trimmed, so "C:\Data\" and "C:\Data" compare equal. A path
			// equal to the validated one, ignoring case, returns false and causes no refresh.
			char[] TrimPath = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

			strNewLocation = strNewLocation.TrimEnd(TrimPath);

			if(string.Compare(strNewLocation, _locationDirectoryValid, StringComparison.OrdinalIgnoreCase) != 0)
			{
				if(Directory.Exists(strNewLocation))
				{
					// Returns true only when the path is new and the directory exists; a path that
					// does not exist empties the validated value.
					_locationDirectoryValid = strNewLocation;
					return true;
				}
				else
				{
					_locationDirectoryValid = string.Empty;
				}
			}

			return false;
		}

		private bool FileList_CanRefresh()
		{
			return !string.IsNullOrEmpty(_locationDirectoryValid);
		}

		/// <Summary>
		/// Method - Refresh the Current File List
		/// </Summary>
		private void FileList_Refresh(bool bForce)
		{
			// Does nothing until a rule set exists. The hold/release pair brackets the batch of
			// settings pushed into the session.
			if(_sessionCurrent.RuleSet != null)
			{
				_sessionCurrent.RefreshHold();
				_sessionCurrent.PhysicalFiles.RootDirectory = _locationDirectoryValid;
				_sessionCurrent.PhysicalFiles.EntityFilter = _locationType;
				_sessionCurrent.FileFilter.Filter = _locationFilter;

				if(_locationIncludeSubDirectories)
				{
					_sessionCurrent.PhysicalFiles.SubDirectoryDepth = _locationDepth;
				}
				else
				{
					// Subdirectory depth -1 tells the session to scan only the root folder.
					_sessionCurrent.PhysicalFiles.SubDirectoryDepth = -1;
				}

				if(bForce == true)
				{
					// Only a forced refresh starts a physical rescan; otherwise just the settings
					// are updated.
					_sessionCurrent.PhysicalRefreshStart();
				}
				_sessionCurrent.RefreshRelease();
			}
		}
		#endregion

		#region Private : Files - Mark

		private void Files_MarkAll(bool bMark)
		{
			// MarkFiles sets each file's mark from the predicate; here every file gets the same
			// value.
			_sessionCurrent.RenameFiles.MarkFiles(file => bMark);
		}

		private void Files_MarkChanged()
		{
			// Each file's mark equals whether its name will change.
			_sessionCurrent.RenameFiles.MarkFiles(file => file.WillChange());
		}

		private void Files_MarkSelection(bool bMark, bool bIgnoreNonSelected)
		{
			// The selected IDs go into a hash set so the predicate's lookup per file is a
			// constant-time check.
			ISet<ulong> Ids = new HashSet<ulong>(Files_GetSelection().Select(item => item.ID));

			// Example with selected IDs {4,7} and bMark true: file 4 becomes marked. With
			// bIgnoreNonSelected true, unselected file 9 keeps its current mark; with false, file
			// 9 is unmarked.
			_sessionCurrent.RenameFiles.MarkFiles(file => Ids.Contains(file.ID) ? bMark : (bIgnoreNonSelected && file.Marked));
		}

		#endregion

		#region Private : Files - Selection

		private int Files_GetSelectionCount()
		{
			// Whole-grid or column selections count every row in the view; other selections count
			// the height of the selection's bounding rectangle.
			if(_cellSelection.IsEmpty())
			{
				return 0;
			}
			else if(_cellSelection.IsAll() || _cellSelection.IsColumns())
			{
				return _fileListView.Count;
			}

			return _cellSelection.Bounds.Height;
		}
		private IEnumerable<RenameFile> Files_GetSelection()
		{
			// A lazy iterator: rows are read from the view on each enumeration, so the current
			// sort order decides the order of the files.
			if(_cellSelection.IsEmpty())
			{
				yield break;
			}

			int startRow;
			int endRow;

			if(_cellSelection.IsAll() || _cellSelection.IsColumns())
			{
				startRow = 0;
				// Whole-grid or column selections cover rows 0 to Count-1; otherwise the bounding
				// rows are used inclusively.
				endRow = _fileListView.Count - 1;
			}
			else
			{
				startRow = _cellSelection.Bounds.TopRow;
				endRow = _cellSelection.Bounds.BottomRow;
			}

			for(int rowIndex = startRow; rowIndex <= endRow; rowIndex++)
			{
				yield return _fileListView[rowIndex].CurrentFile;
			}
		}
		#endregion

		#region Private : Files - Perform Action

		/// <summary>
		/// Opens the selected files with the associated program.
		/// </summary>
		public void File_OpenFiles()
		{
			// One ProcessStartInfo is reused, with its FileName replaced for each file.
			var process = new System.Diagnostics.ProcessStartInfo();

			foreach(RenameFile current in Files_GetSelection())
			{
				try
				{
					string strFileName = current.Physical.GetFullPath();
					// Portable executables are skipped, so opening a selection never launches
					// programs. Failures are logged per file and the loop continues.
					if(FileTypeHelper.IsPortableExecutable(strFileName) == false)
					{
						process.FileName = strFileName;
						process.UseShellExecute = true;
						process.ErrorDialog = true;

						System.Diagnostics.Process.Start(process);
					}
				}
				catch(Exception e)
				{
					AppLog.Output.WriteError("Opening files", e);
				}
			}
		}

		/// <summary>
		/// Opens the folder(s) that contain the selected grid files with the associated program.
		/// </summary>
		public void File_OpenFolders()
		{
			// Folders are collected into a set, so several selected files in one folder open that
			// folder only once.
			HashSet<string> setFolders = new HashSet<string>();
			foreach(RenameFile current in Files_GetSelection())
			{
				string strFolder = current.Physical.DirectoryName;
				setFolders.Add(strFolder);
			}

			System.Diagnostics.ProcessStartInfo process = new System.Diagnostics.ProcessStartInfo();
			foreach(string strFolder in setFolders)
			{
				try
				{
					process.FileName = strFolder;
					process.UseShellExecute = true;
					process.ErrorDialog = true;

					System.Diagnostics.Process.Start(process);
				}
				catch(Exception e)
				{
					AppLog.Output.WriteError("Opening folders", e);
				}
			}
		}

		private void File_Delete()
		{
			List<PhysicalFile> listProcess = new List<PhysicalFile>();
			List<string> listTargets = new List<string>();
			foreach(RenameFile current in Files_GetSelection())
			{
				PhysicalFile target = current.Physical;
				listProcess.Add(target);
				listTargets.Add(target.GetFullPath());
			}

			// The paths go to the shell's recycle bin operation, then the session is given the
			// affected physical files through RefreshBlock.
			ShellFileOperation.SendToRecycleBin(listTargets);
			_sessionCurrent.RefreshBlock(listProcess);
		}

		private void File_Move(string targetFolder, bool moveFiles)
		{
			List<string> files = new List<string>();
			List<PhysicalFile> listProcess = new List<PhysicalFile>();
			// If the destination folder does not exist, no files are collected and nothing is
			// moved or copied.
			if(Directory.Exists(targetFolder))
			{
				foreach(RenameFile tvItem in Files_GetSelection())
				{
					PhysicalFile target = tvItem.Physical;
					listProcess.Add(target);
					files.Add(target.GetFullPath());
				}
			}

			if(files.Count > 0)
			{
				ShellFileOperation.FileMove(files, targetFolder, moveFiles);
				// As with delete, the session receives the physical files that were moved or
				// copied.
				_sessionCurrent.RefreshBlock(listProcess);
			}
		}
		#endregion

		#region Private : Ruleset File - Load

		/// <Summary>
		/// Load the source ruleset folder
		/// </Summary>
		private void RuleSet_Load()
		{
			FileInfo[] RuleSetFiles = null;
			try
			{
				string rulesetPath = SharedResources.RuleSetPath;
				// CreateDirectory does nothing when the folder already exists, so the listing
				// below does not fail on first run.
				Directory.CreateDirectory(rulesetPath);

				DirectoryInfo ruleSetDir = new DirectoryInfo(rulesetPath);
				// Every file in the folder is listed, with no filtering by extension.
				RuleSetFiles = ruleSetDir.GetFiles();
			}
			catch(Exception e)
			{
				Exception Inner = e.GetInnerException();
				MsgShowMessage messageBox = new MsgShowMessage()
				{
					IconType = MessageIconType.Error,
					Name = "Open Error",
					Message = "The following error occurred whilst loading the Ruleset:\n\n'" + Inner.Message + "'.",
				};

				AppLog.Output.WriteError("Open Document Error", e);
				ApplicationInstance.Current.Mediator.SendOne(this, messageBox);
			}
			// If listing failed, RuleSetFiles is still null when it is passed to Load, after the
			// error message has been shown.
			_ruleSetCollection.Load(RuleSetFiles);

			RaisePropertyChanged(nameof(RuleSetCollection));
		}

		/// <Summary>
		/// Switch to a different data document
		/// </Summary>
		private void RuleSet_Open(string strFileName)
		{
			RenamingRules renamingCleaner = null;
			try
			{
				if(!string.IsNullOrEmpty(strFileName) &&
				   !File.Exists(strFileName))
				{
					// A path that does not exist is retried as its file name stem plus ".ruleset"
					// in the rule-set folder. For example, "D:\x\Photos.bfr" becomes "<rule-set
					// folder>\Photos.ruleset".
					string strFileNameStem = Path.GetFileNameWithoutExtension(strFileName);

					strFileName = SharedResources.RuleSetPath + Path.DirectorySeparatorChar + strFileNameStem + ".ruleset";
				}

				if(string.IsNullOrEmpty(strFileName) ||
					!File.Exists(strFileName))
				{
					// If no usable file remains, the open dialog is shown. Cancelling it leaves
					// strFileName unusable, so the current rule set is kept.
					ManageFileParams fileParams = new ManageFileParams()
					{
						Title = "Open Ruleset",
						RootDirectory = SharedResources.RuleSetPath,
						FileFilter = "*.ruleset",
						Mode = ManageMode.OpenOnly,
						ImportFileAction = RuleSet_Import,
						ExportFileAction = RuleSets_Export,
					};
					bool? result = ViewManager.ShowViewInline<WindowManageFilesModel>(this, re => { re.FileParams = fileParams; });

					if(result == true && fileParams.Complete)
					{
						strFileName = fileParams.FileName;
					}
				}

				if(File.Exists(strFileName))
				{
					renamingCleaner = RenamingRules.FromFile(strFileName);
				}
			}
			catch(Exception e)
			{
				Exception Inner = e.GetInnerException();
				MsgShowMessage messageBox = new MsgShowMessage()
				{
					IconType = MessageIconType.Error,
					Name = "Open Error",
					Message = "The following error occurred whilst loading the Ruleset:\n\n'" + Inner.Message + "'.",
				};

				AppLog.Output.WriteError("Open Document Error", e);
				ApplicationInstance.Current.Mediator.SendOne(this, messageBox);
			}

			// The current rule set is replaced only when a file was actually loaded; errors keep
			// the old set.
			if(renamingCleaner != null)
			{
				RuleSet = renamingCleaner;
			}
		}

		/// <Summary>
		/// Determines if the data is created with default settings 
		/// </Summary>
		private bool RuleSet_IsEmpty()
		{
			return (_sessionCurrent.RuleSet == null);
		}

		/// <Summary>
		/// Method - Create a new renaming operation
		/// </Summary>
		private void RuleSet_New()
		{
			// Assigning through RuleSet attaches the new set to the session and view, and resets
			// the editor.
			RuleSet = RenamingRules.CreateNew(true);
		}

		/// <Summary>
		/// Determines if the data has changed, allowing save
		/// </Summary>
		private bool? RuleSet_CheckSave()
		{
			// Results: true when there are no changes or when saving succeeded, or when the user
			// declined to save. False on Cancel. The RuleSet_Save result is passed through when
			// the user chose Yes.
			bool? bResult = true;

			if(_sessionCurrent.RuleSet != null)
			{
				if(_sessionCurrent.RuleSet.HasChanged())
				{
					MsgActionConfirmSingle messageDialog = new MsgActionConfirmSingle()
					{
						Name = "Action Confirmation",
						Message = "The current Rule Set has changed. Do you wish to save ?",
						ShowCancel = true,
					};

					ApplicationInstance.Current.Mediator.SendOne(this, messageDialog);
					if(messageDialog.Proceed)
					{
						bResult = RuleSet_Save();
					}
					else
					{
						// A plain No returns true so the caller proceeds without saving; Cancel
						// returns false.
						bResult = !messageDialog.Cancelled;
					}
				}
			}

			return bResult;
		}

		/// <Summary>
		/// Save the renaming operation
		/// </Summary>
		private bool? RuleSet_Save()
		{
			// Null means no rule set or a failed save; true means the set was written in place.
			bool? bResult = null;
			if(_sessionCurrent.RuleSet != null)
			{
				if(_sessionCurrent.RuleSet.CanAutoSave())
				{
					try
					{
						_sessionCurrent.RuleSet.Save();
						bResult = true;
					}
					catch(Exception e)
					{
						Exception Inner = e.GetInnerException();
						MsgShowMessage messageBox = new MsgShowMessage()
						{
							IconType = MessageIconType.Error,
							Name = "Open Error",
							Message = "The following error occurred whilst saving the Rule Set:\n\n'" + Inner.Message + "'.",
						};

						AppLog.Output.WriteError("Open Document Error", e);
						ApplicationInstance.Current.Mediator.SendOne(this, messageBox);
					}
				}
				else
				{
					// A set that cannot be saved in place, for example one never saved before,
					// goes through Save As.
					bResult = RuleSet_SaveAs();
				}
			}
			return bResult;
		}

		/// <Summary>
		/// Save the renaming operation
		/// </Summary>
		private bool? RuleSet_SaveAs()
		{
			// Stays false unless the dialog completes and SaveAs succeeds.
			bool? bResult = false;

			if(_sessionCurrent.RuleSet != null)
			{
				ManageFileParams fileParams = new ManageFileParams()
				{
					Title = "Save Ruleset",
					RootDirectory = SharedResources.RuleSetPath,
					FileFilter = "*.ruleset",
					Mode = ManageMode.SaveOnly,
					ImportFileAction = RuleSet_Import,
					ExportFileAction = RuleSets_Export,
				};

				bResult = false;
				bool? result = ViewManager.ShowViewInline<WindowManageFilesModel>(this, re => { re.FileParams = fileParams; });

				if(result == true && fileParams.Complete)
				{
					try
					{
						_sessionCurrent.RuleSet.SaveAs(fileParams.FileName);
						bResult = true;
					}
					catch(Exception e)
					{
						Exception Inner = e.GetInnerException();
						MsgShowMessage messageBox = new MsgShowMessage()
						{
							IconType = MessageIconType.Error,
							Name = "Save Error",
							Message = "The following error occurred whilst saving the Rule Set:\n\n'" + Inner.Message + "'.",
						};

						AppLog.Output.WriteError("Open Document Error", e);
						ApplicationInstance.Current.Mediator.SendOne(this, messageBox);
					}

					// The folder list is reloaded after any completed dialog, even if the write
					// failed.
					RuleSet_Load();
				}
			}

			return bResult;
		}

		/// <summary>
		/// Each chosen file is written into the rule-set folder. FileMigration is tried first and,
		/// if it converts the file into the target, the result is loaded and rewritten in the
		/// current format; otherwise the source is read and written out. Failures are logged per
		/// file.
		/// </summary>
		private bool RuleSet_Import(string rulesetsRootPath)
		{
			MsgShowOpenFile messageLoad = new MsgShowOpenFile()
			{
				Title = "Import Ruleset",
				Filter = "Ruleset (*.ruleset)|*.ruleset",
				InitialDirectory = FilePathCheck.ValidDirectory(AppFacilities.UserSettings.GetValue("Application/LastExportOpened", string.Empty), Environment.GetFolderPath(Environment.SpecialFolder.Personal)),
				Multiselect = true,
				ValidateNames = false,
			};

			if(ApplicationInstance.Current.Mediator.SendOne(this, messageLoad) == true && messageLoad.Proceed == true)
			{
				for(int loop = 0; loop < messageLoad.FileNames.Length; loop++)
				{
					string strSourceFile = messageLoad.FileNames[loop];
					string strTargetName = Path.GetFileNameWithoutExtension(strSourceFile);

					string strTargetFile = rulesetsRootPath + Path.DirectorySeparatorChar + strTargetName + ".ruleset";
					// The target path is passed through GetNextAvailableFileName, and its result
					// is the path that gets written.
					strTargetFile = strTargetFile.GetNextAvailableFileName();

					try
					{
						RenamingRules rules;
						if(FileMigration.MigrateOldFile(strSourceFile, strTargetFile))
						{
							rules = FileExchange.FromFile(strTargetFile);

							// Resave with new format
							FileExchange.ToFile(strTargetFile, rules);
						}
						else
						{
							rules = FileExchange.FromFile(strSourceFile);
							FileExchange.ToFile(strTargetFile, rules);
						}
					}
					catch(Exception e)
					{
						AppLog.Output.WriteError("Import Ruleset Error", e);
					}
				}

				// Returns true whenever files were chosen, regardless of how many imported
				// successfully, which tells the dialog to re-list its folder.
				return messageLoad.FileNames.Length > 0;
			}
			return false;
		}

		private bool RuleSets_Export(string[] rulesetFileNames)
		{
			MsgShowOpenFolder messageLoad = new MsgShowOpenFolder()
			{
				Description = "Export Ruleset Folder",
				SelectedPath = this.AppFacilities.GetLastLocation("Application/LastExportOpened", Environment.SpecialFolder.Personal),
			};
			if(ApplicationInstance.Current.Mediator.SendOne(this, messageLoad) == true && messageLoad.Proceed == true)
			{
				this.AppFacilities.UpdateLastLocation("Application/LastExportOpened", messageLoad.SelectedPath);

				int iSuccessCount = 0;
				for(int loop = 0; loop < rulesetFileNames.Length; loop++)
				{
					string strSourceFile = rulesetFileNames[loop];
					string strTargetName = Path.GetFileNameWithoutExtension(strSourceFile);

					// Each rule set is copied into the chosen folder under its own name stem with
					// the .ruleset extension.
					string strTargetFile = messageLoad.SelectedPath + Path.DirectorySeparatorChar + strTargetName + ".ruleset";
					strTargetFile = strTargetFile.GetNextAvailableFileName();

					try
					{
						File.Copy(strSourceFile, strTargetFile, true);
						iSuccessCount++;
					}
					catch(Exception e)
					{
						AppLog.Output.WriteError("Export Ruleset Error", e);
					}
				}

				if(iSuccessCount > 0)
				{
					// The destination folder is opened only if at least one copy succeeded.
					Functions.OpenFolder(messageLoad.SelectedPath);
				}

				return rulesetFileNames.Length > 0;
			}
			return false;
		}
		#endregion

		#region Private : Ruleset - Operation

		/// <Summary>
		/// Method - Select a Rule Item
		/// </Summary>
		private void SelectRule(IRenamingRuleElement ruleElement)
		{
			if(ruleElement == null)
			{
				return;
			}
			// Selecting through the view list raises SelectionChanged, which opens the rule's
			// editor.
			_viewOperationRules.SetSelectedItem(ruleElement as FileWranglerule);
		}

		/// <Summary>
		/// Method - Clear the Selected Rows
		/// </Summary>
		private void ClearSelection()
		{
			_viewOperationRules.SelectAllItems(false);
		}

		/// <Summary>
		/// Method - Set the editing panel for the selected rules
		/// </Summary>
		private void SetEditingPanel<TRule>(IBoundItemCollectionSelect sourceList)
			where TRule : class
		{
			// Zero selected shows the home panel. One selected gets a single-rule editor built by
			// the mapper. More than one gets an editor built for the whole array.
			switch(sourceList?.SelectedCount ?? 0)
			{
				case 0:
					{
						CurrentEditorPanel = new RuleEditor_HomeModel();
						break;
					}

				case 1:
					{
						CurrentEditorPanel = CleanerViewMapper.CreateEditorViewModel<TRule, IEditorPanel>(this, sourceList?.FirstSelectedItem<TRule>());
						break;
					}

				default:
					{
						CurrentEditorPanel = CleanerViewMapper.CreateEditorViewModel<TRule, IEditorPanel>(this, sourceList?.GetSelectedItems<TRule>().ToArray());
						break;
					}
			}
		}

		/// <Summary>
		/// Method - Redo Clean up
		/// </Summary>
		private void Redo_PreProcess(IActionUndo undoAction)
		{
			// The element affected by the action at the stack marker is selected, if there is one,
			// so the editor shows the rule being undone or redone.
			IRenamingRuleElement element = undoAction.GetElement();
			if(element != null)
			{
				SelectRule(element);
			}
		}

		/// <Summary>
		/// Method - Redo Clean up
		/// </Summary>
		private void Redo_PostProcess(IActionUndo undoAction)
		{
			IRenamingRuleElement element = undoAction.GetElement();
			if(element != null)
			{
				SelectRule(element);
			}
		}

		private bool IsOperationTarget(object objTarget)
		{
			if(objTarget is FileWranglerule)
			{
				return true;
			}
			return false;
		}

		private FileWranglerule[] GetOperationTarget(object objTarget)
		{
			// Example: with {A,B} selected, a command on C targets [C], while a command on A
			// targets [A,B]. Without a clicked rule, the selection is returned.
			FileWranglerule clickedRule = objTarget as FileWranglerule;
			FileWranglerule[] selRule = EditRulesSelected?.ToArray();
			if(clickedRule != null)
			{
				if(selRule == null || !selRule.Contains(clickedRule))
				{
					return new FileWranglerule[] { clickedRule };
				}
			}
			return selRule;
		}

		#endregion

		#region Private : Helpers

		private static T GetFirstNewItem<T>(NotifyCollectionChangedEventArgs e)
			where T : class
		{
			// Only the first new or old item is checked, because the handler reacts to one item
			// per event.
			if(e.NewItems.Count > 0)
			{
				return e.NewItems[0] as T;
			}
			return null;
		}

		private static T GetFirstOldItem<T>(NotifyCollectionChangedEventArgs e)
			where T : class
		{
			if(e.OldItems.Count > 0)
			{
				return e.OldItems[0] as T;
			}
			return null;
		}
		#endregion

		#region Private : Application - Settings

		private void Settings_Load()
		{
			// The configured home folder is used only if it exists; otherwise the last opened
			// folder, defaulting to Documents, is used.
			string homeFolder = AppFacilities.UserSettings.GetValue("File/HomeFolder", string.Empty);
			if(!Directory.Exists(homeFolder))
			{
				homeFolder = AppFacilities.GetLastLocation("Application/LastFolderOpened", Environment.SpecialFolder.Personal);
			}

			LocationFilter = ViewSettings.GetValue("State/LocationFilter", string.Empty);
			LocationType = ViewSettings.GetValue("State/LocationType", default(FileSystemFilter));
			LocationIncludeSubDirectories = ViewSettings.GetValue("State/LocationIncludeSubDirs", false);
			// The default depth of 1 also passes through the LocationDepth clamp.
			LocationDepth = ViewSettings.GetValue("State/LocationDepth", 1);

			AutoSizeAfterRename = ViewSettings.GetValue("State/AutoSizeAfterRename", true);
			AutoSizeAfterRefresh = ViewSettings.GetValue("State/AutoSizeAfterRefresh", true);

			// The directory is set after filter, type, depth and subfolder options, so the refresh it
			// may trigger already uses the restored values.
			LocationDirectory = homeFolder;

			int quickPanelHeight = ViewSettings.GetValue("Appearance/QuickPanelHeight", 300);
			// The stored height is raised to at least 165. For example, a saved 100 loads as 165.
			_intQuickPanelHeight = new GridLength(Math.Max(quickPanelHeight, 165));
		}

		private void Settings_Save()
		{
			ViewSettings["State/LocationFilter"] = LocationFilter;
			ViewSettings["State/LocationType"] = LocationType;
			ViewSettings["State/LocationIncludeSubDirs"] = LocationIncludeSubDirectories;
			ViewSettings["State/LocationDepth"] = LocationDepth;
			ViewSettings["State/AutoSizeAfterRename"] = AutoSizeAfterRename;
			ViewSettings["State/AutoSizeAfterRefresh"] = AutoSizeAfterRefresh;

			// The height is stored as an int, so a fractional height such as 212.6 is saved as
			// 212.
			ViewSettings["Appearance/QuickPanelHeight"] = (int)_intQuickPanelHeight.Value;
		}
		#endregion
	}
}
