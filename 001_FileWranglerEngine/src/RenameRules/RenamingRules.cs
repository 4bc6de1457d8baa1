/*
 * Acts as the root of a rename rule set. It owns the rule collection, counts changes, records undo
 * actions for property and container edits, and raises RenamingRuleChanged. Notifications are
 * ignored while Loading is true. CreateNew, FromFile and FromString clear Loading and reset
 * counters, so their results start clean. Undo actions go to _currentUndoContainer, which is the
 * broker's undo stack, or an UndoBatch between EnterUndoBatch and ExitUndoBatch. Saving or
 * serialising with reset sets the stack's storage marker, which HasChanged compares against.
 */
using FileWrangler.Engine.RenameRules.Events;
using FileWrangler.Engine.RenameRules.Exchange;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Interface;
using FileWrangler.Engine.RenameRules.UndoAction;

using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.ActionUndoStructure.UndoAction;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Text.Serialisation.JSON;

using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace FileWrangler.Engine.RenameRules
{
	[XmlRoot("RuleSet")]
	public class RenamingRules : IRenamingRuleRootFull
	{
		#region event(s)

		public event RenamingRuleChangeEventDelegate RenamingRuleChanged;

		#endregion event(s)
		#region field(s)

		private Guid _guidId;
		private int _intChangeCount;
		private string _strFileName = string.Empty;
		/// <summary>
		/// Starts true so that changes made during construction or loading record nothing and raise
		/// no events; only the factories set it false, so a Clone stays in loading state.
		/// </summary>
		private bool _fileLoading = true;

		#endregion field(s)
		#region constructor(s)

		/// <summary>
		/// Gives the set a fresh ID, an empty rule collection and its own undo broker, with the
		/// undo stack as the active container.
		/// </summary>
		private RenamingRules()
		{
			_guidId = Guid.NewGuid();
			_ruleCollection = new FileWrangleruleCollection(this);

			_actionUndoBroker = new ActionUndoBroker();
			_currentUndoContainer = _actionUndoBroker.UndoStack;
		}

		/// <summary>
		/// Keeps the ID, file name and total change count, and copies the rules into a collection
		/// owned by the clone; undo history is not carried over and undo stays off.
		/// </summary>
		private RenamingRules(RenamingRules ruleSetCopy)
		{
			_guidId = ruleSetCopy._guidId;
			_strFileName = ruleSetCopy._strFileName;
			_intChangeCount = ruleSetCopy.ChangeCount;
			_ruleCollection = new FileWrangleruleCollection(this, ruleSetCopy.Rules);

			_actionUndoBroker = new ActionUndoBroker();
			_currentUndoContainer = _actionUndoBroker.UndoStack;
		}
		#endregion constructor(s)

		#region property/ies
		[XmlIgnore]
		public string Name
		{
			get
			{
				// An unsaved set reads "New"; "D:\rules\photos.ruleset" reads "photos".
				if (string.IsNullOrEmpty(_strFileName))
				{
					return "New";
				}
				return Path.GetFileNameWithoutExtension(_strFileName);
			}
		}

		[XmlIgnore]
		public bool Loading
		{
			get { return _fileLoading; }
			private set { _fileLoading = value; }
		}


		[XmlIgnore]
		public string FileName
		{
			get { return _strFileName; }
		}

		[XmlIgnore]
		public ActionUndoBroker UndoBroker
		{
			get { return _actionUndoBroker; }
		}

		[XmlIgnore]
		public bool UndoEnabled
		{
			get { return _undoEnabled; }
			set { _undoEnabled = value; }
		}

		[XmlIgnore]
		public int ChangeCount
		{
			// Sums root-level changes and those counted by the rule collection.
			get { return _intChangeCount + _ruleCollection.ChangeCount; }
		}

		[XmlIgnore]
		public Guid ID
		{
			get { return _guidId; }

			private set { _guidId = value; }
		}

		public FileWrangleruleCollection Rules
		{
			get { return _ruleCollection; }
		}
		#endregion property/ies
		#region implementation IRenamingRuleElement

		[XmlIgnore]
		IRenamingRuleElement IRenamingRuleElement.Parent
		{
			get { return null; }
		}

		void IRenamingRuleElement.RefreshExecutable()
		{
		}
		#endregion implementation IRenamingRuleElement
		#region implementation IRenamingRuleRoot

		/// <summary>
		/// Records the old value before the change, so undo can restore it; nothing is pushed while
		/// the broker is replaying undo or redo, which keeps replays out of the history.
		/// </summary>
		void IRenamingRuleRoot.OnValueChanging(IRenamingRuleElement sender, string propertyName, object value)
		{
			if (_fileLoading)
			{
				return;
			}

			_intChangeCount++;
			if (_undoEnabled && !_actionUndoBroker.UndoRedo)
			{
				_currentUndoContainer.Push(new UndoElementProperty(sender, propertyName, value));
			}
			OnRenamingRuleChanged(RenamingRuleChangeAction.Changing, sender, propertyName);
		}

		void IRenamingRuleRoot.OnValueChanged(IRenamingRuleElement sender, string propertyName)
		{
			if (_fileLoading)
			{
				return;
			}

			OnRenamingRuleChanged(RenamingRuleChangeAction.Changed, sender, propertyName);
		}

		/// <summary>
		/// Only Add and RemoveAt are recorded for undo, while only Add and Remove raise events;
		/// Clear, Copy and Move do neither here.
		/// </summary>
		void IRenamingRuleRoot.OnContainerChange(IRenamingRuleContainer sender, CollectionChangeAction changeAction, int intPosition)
		{
			if (_fileLoading)
			{
				return;
			}

			if (_undoEnabled && !_actionUndoBroker.UndoRedo)
			{
				switch (changeAction)
				{
					case CollectionChangeAction.Add:
						// Stores just the index; the element itself is taken from the container
						// when undone.
						_currentUndoContainer.Push(new UndoContainerAdd(sender, intPosition));
						break;
					case CollectionChangeAction.RemoveAt:
						// UndoContainerRemove reads sender[intPosition] in its constructor, so
						// this notice must arrive while the element is still in place.
						_currentUndoContainer.Push(new UndoContainerRemove(sender, intPosition));
						break;
				}
			}

			switch (changeAction)
			{
				case CollectionChangeAction.Add:
					// The event carries the element now at the insert position.
					OnRenamingRuleChanged(RenamingRuleChangeAction.Added, sender, sender[intPosition]);
					break;
				case CollectionChangeAction.Remove:
					OnRenamingRuleChanged(RenamingRuleChangeAction.Removed, sender, (IRenamingRuleElement) null);
					break;
				case CollectionChangeAction.Clear:
					break;
				case CollectionChangeAction.Copy:
					break;
				case CollectionChangeAction.Move:
					break;
			}
		}

		/// <summary>
		/// Handles moves, which need both indexes; the event passes the element at intOtherIndex,
		/// its new position.
		/// </summary>
		void IRenamingRuleRoot.OnContainerChange(IRenamingRuleContainer sender, CollectionChangeAction changeAction, int intPosition, int intOtherIndex)
		{
			if (_fileLoading)
			{
				return;
			}

			if (_undoEnabled && !_actionUndoBroker.UndoRedo)
			{
				if (changeAction == CollectionChangeAction.Move)
				{
					_currentUndoContainer.Push(new UndoContainerMove(sender, intPosition, intOtherIndex));
				}
			}

			if (changeAction == CollectionChangeAction.Move)
			{
				OnRenamingRuleChanged(RenamingRuleChangeAction.Moved, sender, sender[intOtherIndex]);
			}
		}
		#endregion implementation IRenamingRuleRoot
		#region eventing implementation

		protected virtual void OnRenamingRuleChanged(RenamingRuleChangeAction changeAction)
		{
			if (RenamingRuleChanged != null)
			{
				RenamingRuleChanged(this, new RenamingRuleChangeEventArgs(changeAction, null, this, null));
			}
		}

		protected virtual void OnRenamingRuleChanged(RenamingRuleChangeAction changeAction, IRenamingRuleElement ruleElement, string propertyName)
		{
			if (RenamingRuleChanged != null)
			{
				ruleElement = ruleElement.GetElement();
				RenamingRuleChanged(this, new RenamingRuleChangeEventArgs(changeAction, ruleElement.GetContainer(), ruleElement, propertyName));
			}
		}

		protected virtual void OnRenamingRuleChanged(RenamingRuleChangeAction changeAction, IRenamingRuleContainer ruleContainer, IRenamingRuleElement ruleElement)
		{
			if (RenamingRuleChanged != null)
			{
				RenamingRuleChanged(this, new RenamingRuleChangeEventArgs(changeAction, ruleContainer, ruleElement));
			}
		}
		#endregion eventing implementation

		public RenamingRules Clone()
		{
			return new RenamingRules(this);
		}

		public bool HasChanged()
		{
			return !_actionUndoBroker.UndoStack.AtStorageMarker();
		}

		/// <summary>
		/// Returns false when undo is off or a batch is already open; a later ExitUndoBatch still
		/// closes the open batch, so nested callers should only exit when they got true.
		/// </summary>
		public bool EnterUndoBatch()
		{
			if (_undoEnabled && !(_currentUndoContainer is UndoBatch))
			{
				_currentUndoContainer = new UndoBatch();
				return true;
			}
			return false;
		}

		public bool ExitUndoBatch()
		{
			bool result = false;

			if (_undoEnabled)
			{
				var undoBatch = _currentUndoContainer as UndoBatch;
				// An empty batch is dropped; one action is pushed unwrapped; several become a
				// single undo step, for example three property edits undone together, and
				// BatchComplete is raised.
				if (undoBatch?.Count > 0)
				{
					if (undoBatch.IsSingleAction())
					{
						_actionUndoBroker.UndoStack.Push(undoBatch.SingleAction());
					}
					else
					{
						_actionUndoBroker.UndoStack.Push(undoBatch);
						OnRenamingRuleChanged(RenamingRuleChangeAction.BatchComplete);
					}
					result = true;
				}

				// The stack becomes active again even when nothing was pushed.
				_currentUndoContainer = _actionUndoBroker.UndoStack;
			}

			return result;
		}

		/// <summary>
		/// False for a new set, whose file name is empty, or when the file has been deleted.
		/// </summary>
		public bool CanAutoSave()
		{
			return File.Exists(_strFileName);
		}

		/// <summary>
		/// Writes to the stored name as is, without CheckFileName, and resets change tracking.
		/// </summary>
		public void Save()
		{
			ToFile(_strFileName, this, true);
		}

		public void SaveAs(string strFileName)
		{
			// "D:\x\rules.txt" becomes "D:\x\rules.ruleset" before writing.
			strFileName = CheckFileName(strFileName);
			ToFile(strFileName, this, true);
			if (string.Compare(_strFileName, strFileName, StringComparison.OrdinalIgnoreCase) != 0)
			{
				_strFileName = strFileName;
			}
		}

		/// <summary>
		/// Writes a copy but keeps the current file name; change tracking is still reset, so
		/// HasChanged turns false.
		/// </summary>
		public void ExportAs(string strFileName)
		{
			strFileName = CheckFileName(strFileName);
			ToFile(strFileName, this, true);
		}

		public void ResetChanges()
		{
			ResetChangeCount();
			_actionUndoBroker.UndoStack.SetStorageMarker();
		}

		public static RenamingRules CreateNew(bool enableUndo = false)
		{
			// Undo is off unless requested.
			RenamingRules ruleSet = new RenamingRules
			{
				_strFileName = string.Empty,
			};
			ruleSet.ResetChangeCount();
			ruleSet.UndoEnabled = enableUndo;
			ruleSet.Loading = false;

			return ruleSet;
		}

		public static RenamingRules FromFile(string strFileName)
		{
			RenamingRules ruleSet = FileExchange.FromFile(strFileName);
			// A null result from FileExchange is passed through untouched.
			if (ruleSet != null)
			{
				ruleSet._strFileName = strFileName;
				ruleSet.ResetChangeCount();
				ruleSet.UndoEnabled = true;
				ruleSet.Loading = false;
			}
			return ruleSet;
		}

		public static void ToFile(string strFileName, RenamingRules rcSave, bool bResetChanges)
		{
			// If the write throws, the reset below is skipped and the changes stay pending.
			FileExchange.ToFile(strFileName, rcSave);

			if (bResetChanges)
			{
				rcSave.ResetChangeCount();
				rcSave._actionUndoBroker.UndoStack.SetStorageMarker();
			}
		}

		public static RenamingRules FromString(string strValue)
		{
			// Blank or whitespace input gives null without parsing.
			if (string.IsNullOrWhiteSpace(strValue))
				return null;
			RenamingRules result = null;
			using (TextReader reader = new StringReader(strValue))
			{
				result = JSON.DecodeFrom<RenamingRules>(reader);
				if (result != null)
				{
					// The decoded set has no file name, so Name reads "New" and CanAutoSave is
					// false.
					result._strFileName = string.Empty;
					result.ResetChangeCount();
					result.UndoEnabled = true;
					result.Loading = false;
				}
			}

			return result;
		}

		/// <summary>
		/// A static helper with two parameters, distinct from object.ToString.
		/// </summary>
		public static string ToString(RenamingRules rcSave, bool bResetChanges)
		{
			var sb = new StringBuilder();
			using (TextWriter writer = new StringWriter(sb))
			{
				JSON.EncodeTo(rcSave, writer);
			}

			if (bResetChanges)
			{
				rcSave.ResetChangeCount();
				rcSave._actionUndoBroker.UndoStack.SetStorageMarker();
			}

			return sb.ToString();
		}

		public static string CheckFileName(string strFileName)
		{
			// A bare name such as "rules" gives "rules.ruleset" in the current directory, since
			// its directory part is empty.
			return Path.Combine(Path.GetDirectoryName(strFileName), Path.GetFileNameWithoutExtension(strFileName) + ".ruleset");
		}
		#region helper(s)
		/// <summary>
		/// Returns the pending total, root plus collection, before clearing the root counter.
		/// </summary>
		private int ResetChangeCount()
		{
			int intResult = _intChangeCount + _ruleCollection.ResetChanges();
			_intChangeCount = 0;

			return intResult;
		}
		#endregion helper(s)

		#region undo
		private readonly ActionUndoBroker _actionUndoBroker;
		/// <summary>
		/// Either the broker's undo stack or an open UndoBatch; notifications push here.
		/// </summary>
		private IActionContainer _currentUndoContainer;
		private bool _undoEnabled;
		private readonly FileWrangleruleCollection _ruleCollection;
		#endregion undo
	}
}
