/*
 * Keeps a bound list of FileListView items in step with a rename Session. Assigning Files moves
 * the event subscriptions from the old session to the new one. Refresh events clear, add and
 * remove views, rule events drop cached new-name icons, and the filter event answers from each
 * view's mark. Adding an item links it both ways (its owner and its file's Tag), and removing or
 * clearing resets both links, so Tag lookups in the handlers only find views still held. Items
 * call the internal helpers for status image names and icons from the shared cache.
 */
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Events;
using FileWrangler.Engine.Operation.Model;
using FileWrangler.WPFGUI.WindowView.Main.Constant;
using FileWrangler.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.EntityRelationship.Presentator;
using WelmeLio.Core.MVVM.Storage.Base;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Rendering.Constant;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection.Interface;
using System;

namespace FileWrangler.WPFGUI.WindowView.Main.Model
{
	/// <summary>
	/// <see cref="FileListView"/> collection source for use by <see cref="FileListGridModel"/>.
	/// </summary>
	/// <seealso cref="BoundCollection{FileListView}"/>
	public class FileListViewCollection
		: BoundCollection<FileListView>
	{

		private Session _sessionCurrent;

		private readonly IconCache _fiIcons;

		private bool _bNewNamesUpdating;

		/// <summary>
		/// Indexed by the integer value of RenameFile.Status. Because default(RenameFile.Status) is
		/// 0, items whose names are still updating get the empty first entry.
		/// </summary>
		private readonly string[] _aimgState = new string[]
		{
			string.Empty,
			"file-rename-small",
			"file-name-flag-green-filled-small",
			"file-name-flag-green-filled-small",
			"file-name-flag-red-filled-small",
			"file-copy-1-emoticon-green-small",
			"file-copy-1-emoticon-sad-filled-small"
		};

		/// <summary>
		/// Initializes a new empty instance.
		/// </summary>
		public FileListViewCollection()
		{
			_fiIcons = new IconCache(false);
		}

		/// <summary>
		/// Current file session of the collection.
		/// </summary>
		public Session Files
		{
			get
			{
				return _sessionCurrent;
			}
			set
			{
				// Reassigning the same session is a no-op, so its handlers are never subscribed
				// twice.
				if (!Equals(_sessionCurrent, value))
				{
					if (_sessionCurrent != null)
					{
						// Each removal builds a new delegate, which still detaches the handler
						// because delegates compare equal by target and method.
						_sessionCurrent.FileRefreshBegin -= new FileRefreshEventHandler(RenameFiles_BeforeRefresh);
						_sessionCurrent.RefreshFile -= new FileUpdateEventHandler(RenameFiles_RefreshFile);
						_sessionCurrent.FileRefreshEnd -= new FileRefreshEventHandler(RenameFiles_AfterRefresh);
						_sessionCurrent.RulesApplyNamesBegin -= new EventHandler(RenameFiles_ApplyRulesBegin);
						_sessionCurrent.RulesApplyNames -= new RuleAppliedEventHandler(RenameFiles_ApplyRulesFile);
						_sessionCurrent.RulesApplyNamesEnd -= new EventHandler(RenameFiles_ApplyRulesEnd);
						_sessionCurrent.RenameFilterSelection -= new DetectRenameFileEventHandler(FileSet_RenameFilterFile);
					}
					_sessionCurrent = value;
					if (_sessionCurrent != null)
					{
						_sessionCurrent.FileRefreshBegin += new FileRefreshEventHandler(RenameFiles_BeforeRefresh);
						_sessionCurrent.RefreshFile += new FileUpdateEventHandler(RenameFiles_RefreshFile);
						_sessionCurrent.FileRefreshEnd += new FileRefreshEventHandler(RenameFiles_AfterRefresh);
						_sessionCurrent.RulesApplyNamesBegin += new EventHandler(RenameFiles_ApplyRulesBegin);
						_sessionCurrent.RulesApplyNames += new RuleAppliedEventHandler(RenameFiles_ApplyRulesFile);
						_sessionCurrent.RulesApplyNamesEnd += new EventHandler(RenameFiles_ApplyRulesEnd);
						_sessionCurrent.RenameFilterSelection += new DetectRenameFileEventHandler(FileSet_RenameFilterFile);
					}
				}
			}
		}

		/// <summary>
		/// Temporarily disables new names from being created as the
		/// has been updated but the <see cref="RenameFile.NewName"/>
		/// of its items has not yet been updated.
		/// </summary>
		public bool NewNamesUpdating
		{
			get
			{
				return _bNewNamesUpdating;
			}
			set
			{
				_bNewNamesUpdating = value;
			}
		}

		/// <summary>
		/// <see langword="true"/> if the specified index
		/// is a valid one.
		/// </summary>
		/// <param name="index">Index to test.</param>
		public bool IsIndexInRange(int index)
		{
			// With Count 3, indexes 0 to 2 pass, while -1 and 3 fail.
			return index >= 0 && index < Count;
		}

		/// <summary>
		/// Hook up owner on adding to collection.
		/// </summary>
		protected override void OnItemAdded(FileListView item)
		{
			item._Owner = this;
			// Storing the view in the engine file's Tag lets the event handlers map a RenameFile
			// back to its view without searching the list.
			item.CurrentFile.Tag = item;
			base.OnItemAdded(item);
		}

		/// <summary>
		/// Unhook owner.
		/// </summary>
		protected override void OnItemRemoving(FileListView item)
		{
			// Clearing the owner also makes the item dispose its cached icons.
			item._Owner = null;
			item.CurrentFile.Tag = null;
			base.OnItemRemoving(item);
		}

		/// <summary>
		/// Unhook owner.
		/// </summary>
		protected override void OnListClearing()
		{
			// Runs before the base clear, while items are still reachable by index, so every view
			// is unlinked and releases its icons.
			for (int i = 0; i < Count; i++)
			{
				this[i]._Owner = null;
				this[i].CurrentFile.Tag = null;
			}
			base.OnListClearing();
		}

		internal string _GetStatusImage(RenameFile.Status stsFetch)
		{
			// The status is cast straight to an array index, so a value of 7 or more throws
			// IndexOutOfRangeException.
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

		private void RenameFiles_BeforeRefresh(object sender, FileRefreshEventArgs e)
		{
			// The list is emptied at the start of a refresh and then refilled, one view per
			// PhysicalLoad update.
			Clear();
		}

		private void RenameFiles_RefreshFile(object sender, FileUpdateEventArgs e)
		{
			switch (e.Change)
			{
				case FileUpdateType.PhysicalLoad:
					{
						// Only PhysicalLoad and PhysicalDelete are handled; any other change type
						// leaves the list untouched.
						FileListView flv = new FileListView(e.Item);
						Add(flv);
					}
					break;
				case FileUpdateType.PhysicalDelete:
					{
						// A file with no view in its Tag was never added or has already been
						// unlinked, so nothing is removed.
						FileListView flv = e.Item.Tag as FileListView;
						if (flv != null)
						{
							Remove(flv);
						}
					}
					break;
			}
		}

		private void RenameFiles_AfterRefresh(object sender, FileRefreshEventArgs e)
		{
		}

		private void RenameFiles_ApplyRulesBegin(object sender, EventArgs e)
		{
		}

		private void RenameFiles_ApplyRulesFile(object sender, RuleAppliedEventArgs e)
		{
			FileListView flv = e.Item.Tag as FileListView;
			if (flv != null)
			{
				// Drops the cached new-name icon, so the next NewIcon read loads the icon that
				// matches the name the rule just produced.
				flv._RefreshNewIcon();
			}
		}

		private void RenameFiles_ApplyRulesEnd(object sender, EventArgs e)
		{
		}

		private void FileSet_RenameFilterFile(object sender, DetectRenameFileEventArgs e)
		{
			// e.Index addresses the session's RenameFiles list. A file is renamed only if it has a
			// view here and that view's file is marked; a file without a view is excluded.
			FileListView flv
				= _sessionCurrent.RenameFiles[e.Index].Tag as FileListView;
			if (flv  != null)
			{
				e.Rename = flv.CurrentFile.Marked;
			}
			else
			{
				e.Rename = false;
			}
		}
	}
}
