/*
 * Keeps the state of a renaming session: the scanned physical files, the filtered rename list
 * built from them, a conflict register fed with each file's path, the rule set and the filter. It
 * also drives the asynchronous passes that fill them. A physical refresh rebuilds all three
 * collections, while a filter change runs a local refresh that rebuilds only the rename list and
 * the conflict register. Completed refreshes, completed tag loads, rule set edits and
 * ResolveConflicts changes all call ApplyRulesStart to recompute new names. GetRenameJobList then
 * picks the files to rename, and StartRename runs them; Hold/Release pairs defer starts and change
 * events during a batch.
 */
using System;
using System.Collections.Generic;
using FileWrangler.Engine.Actions.Async;
using FileWrangler.Engine.Operation.Bits;
using FileWrangler.Engine.Operation.Constants;
using FileWrangler.Engine.Operation.Events;
using FileWrangler.Engine.Operation.FileTags;
using FileWrangler.Engine.Operation.Model;
using FileWrangler.Engine.RenameRules;
using FileWrangler.Engine.RenameRules.Events;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Events;

namespace FileWrangler.Engine.Operation
{
  public class Session
  {
    #region members

    private readonly PhysicalFileCollection _physicalFiles;
    private readonly RenameFileCollection _renameFiles;
    /// <summary>
    /// Receives the local path plus file name of every file seen in a refresh, whether or not the
    /// filter keeps it; it is cleared at the start of each refresh and again when a refresh ends
    /// incomplete.
    /// </summary>
    private readonly RenameFileConflict _conflictFiles;
    private readonly FileFilter _ffFilter = new FileFilter();
    private readonly TagDescriptorCollection _tdcTagsAvailable = new TagDescriptorCollection();
    /// <summary>
    /// One args instance is reused for every RefreshFile event, so handlers must copy what they
    /// need rather than keep the object between calls.
    /// </summary>
    private readonly FileUpdateEventArgs _rfeaRefreshFileArgs = new FileUpdateEventArgs();
    /// <summary>
    /// Held by RefreshHold; while EventTest fails, both physical and local refresh starts are
    /// skipped, and RefreshRelease starts one physical refresh when Release returns true.
    /// </summary>
    private readonly HoldState _holdRefreshFiles = new HoldState();
    /// <summary>
    /// Reused for every RulesApplyNames event in the same way as the refresh args, so handlers must
    /// not keep it.
    /// </summary>
    private readonly RuleAppliedEventArgs _raeaRulesApplyNameArgs = new RuleAppliedEventArgs();
    private readonly HoldState _holdApplyRules = new HoldState();
    /// <summary>
    /// Taken for the length of a rule pass, so RenameFilesChanged calls during the pass are dropped
    /// and one is raised when Release returns true.
    /// </summary>
    private readonly HoldState _holdRenameFilesChanged = new HoldState();
    private bool _resolveConflicts;
    private RenamingRules _rcRules;
    private FileMarkMode _fmmMode = FileMarkMode.Changed;
    private readonly Background _dispProcessor;
    private readonly bool _bLongFileNames;
    #endregion

    #region event declarations

    #region rename list events

    private event FileRefreshEventHandler _evntFileRefreshBegin;
    private event FileUpdateEventHandler _evntRefreshFile;
    private event FileRefreshEventHandler _evntFileRefreshEnd;
    #endregion

    #region tag update events

    private event EventHandler _evntTagUpdateBegin;
    private event EventHandler _evntTagUpdateEnd;
    #endregion

    #region apply rules events

    private event EventHandler _evntRulesApplyNamesBegin;
    private event RuleAppliedEventHandler _evntRulesApplyName;
    private event EventHandler _evntRulesApplyNamesEnd;
    #endregion

    #region rule change events

    private event RuleSetChangedEventHandler _evntRuleSetAttached;
    private event RuleSetChangedEventHandler _evntRuleSetDetached;
    #endregion

    private event DetectRenameFileEventHandler _evntRenameFilterSelection;
    private event EventHandler _evntRenameFilesChanged;

    #endregion

    #region constructors

    /// <summary>
    /// With no background processor, the Start and Release methods return without doing anything,
    /// and the Direct methods run on the calling thread.
    /// </summary>
    public Session(bool bLongFileName) : this(null, bLongFileName)
    { }

    public Session(Background background, bool bLongFileName)
    {
      _bLongFileNames = bLongFileName;
      // Both collections receive this session, which is why they are built here rather than in
      // field initialisers, where this is not available.
      _physicalFiles = new PhysicalFileCollection(this);
      _renameFiles = new RenameFileCollection(this);
      _conflictFiles = new RenameFileConflict();

      _tdcTagsAvailable.AddStandardAudioTags();
      _tdcTagsAvailable.AddStandardImageTags();

      _dispProcessor = background;

      // A filter change reapplies the filter to the files already loaded through a local refresh,
      // without rescanning the disk.
      _ffFilter.FilterChanged += Filter_FilterChanged;
    }

    #endregion

    #region properties

    public PhysicalFileCollection PhysicalFiles
    {
      get { return _physicalFiles; }
    }

    public FileFilter FileFilter
    {
      get { return _ffFilter; }
    }

    public RenameFileCollection RenameFiles
    {
      get { return _renameFiles; }
    }

    public TagDescriptorCollection TagsAvailable
    {
      get { return _tdcTagsAvailable; }
    }

    public RenamingRules RuleSet
    {
      get { return _rcRules; }
      set
      {
        // Assigning the same set, or null over null, skips everything, so it raises no events and
        // starts no pass.
        if (!Equals(_rcRules, value))
        {
          int intOldCount = 0, intNewCount = 0;

          if (_rcRules != null)
          {
            intOldCount = _rcRules.Rules.Count;
            // The handler is removed before the swap so that edits to the old set no longer start
            // passes for this session.
            _rcRules.RenamingRuleChanged -= RuleSet_RuleChange;

            // Detached is raised with the old set before the field changes; Attached is raised
            // only after the new set is stored and subscribed.
            if (_evntRuleSetDetached != null)
              _evntRuleSetDetached(this, new RuleSetChangedEventArgs(_rcRules));
          }

          _rcRules = value;

          if (_rcRules != null)
          {
            _rcRules.RenamingRuleChanged += RuleSet_RuleChange;

            if (_evntRuleSetAttached != null)
              _evntRuleSetAttached(this, new RuleSetChangedEventArgs(_rcRules));

            intNewCount = _rcRules.Rules.Count;
          }

          // A pass runs only if the old or the new set has rules; e.g. replacing null with an
          // empty set gives 0 and 0 and starts nothing, while removing a set of 3 rules starts
          // one.
          if (intOldCount > 0 || intNewCount > 0)
          {
            ApplyRulesStart();
          }
        }
      }
    }

    public bool LongFileNames
    {
      get { return _bLongFileNames; }
    }

    public FileMarkMode FileMarkMode
    {
      get
      {
        return _fmmMode;
      }

      set
      {
        _fmmMode = value;
      }
    }

    /// <summary>
    /// Used to indicate wether the potential conflicting filenames should result in permanent changes.
    /// </summary>
    /// <returns>True if conflicts are to be resolved. False if not.</returns>
    public bool ResolveConflicts
    {
      get { return _resolveConflicts; }

      set
      {
        if (!Equals(_resolveConflicts, value))
        {
          _resolveConflicts = value;
          // New-name states are recomputed on the calling thread before the rule pass is started,
          // so they change even when no background processor exists.
          _renameFiles._UpdateNewNameStates();

          ApplyRulesStart();
        }
      }
    }

    internal RenameFileConflict Conflicts
    {
      get { return _conflictFiles; }
    }

    #endregion

    #region events

    #region file refresh events

    public event FileRefreshEventHandler FileRefreshBegin
    {
      add { _evntFileRefreshBegin += value; }
      remove { _evntFileRefreshBegin -= value; }
    }

    /// <summary>
    /// bPhysical is true for a full physical scan and false for a local refresh that only reapplies
    /// the filter.
    /// </summary>
    protected internal void OnFileRefreshBegin(bool bPhysical)
    {
      if (_evntFileRefreshBegin != null)
        _evntFileRefreshBegin(this, new FileRefreshEventArgs(bPhysical));
    }

    public event FileUpdateEventHandler RefreshFile
    {
      add { _evntRefreshFile += value; }
      remove { _evntRefreshFile -= value; }
    }

    protected internal void OnRefreshFile(RenameFile rfUpdate, FileUpdateType futChange)
    {
      if (_evntRefreshFile != null)
      {
        _rfeaRefreshFileArgs.SetState(rfUpdate, futChange);

        _evntRefreshFile(this, _rfeaRefreshFileArgs);
      }
    }

    public event FileRefreshEventHandler FileRefreshEnd
    {
      add { _evntFileRefreshEnd += value; }
      remove { _evntFileRefreshEnd -= value; }
    }

    protected internal void OnFileRefreshEnd(bool bPhysical)
    {
      if (_evntFileRefreshEnd != null)
        _evntFileRefreshEnd(this, new FileRefreshEventArgs(bPhysical));
    }

    #endregion

    #region rules correction events

    public event EventHandler RulesApplyNamesBegin
    {
      add { _evntRulesApplyNamesBegin += value; }
      remove { _evntRulesApplyNamesBegin -= value; }
    }

    protected internal void OnApplyRulesBegin()
    {
      // The hold is taken before Begin handlers run, so changes made during the pass do not raise
      // RenameFilesChanged until the hold is released; every call must be matched by
      // OnApplyRulesEnd or RenameFilesRelease.
      RenameFilesHold();

      if (_evntRulesApplyNamesBegin != null)
        _evntRulesApplyNamesBegin(this, EventArgs.Empty);
    }

    public event RuleAppliedEventHandler RulesApplyNames
    {
      add { _evntRulesApplyName += value; }
      remove { _evntRulesApplyName -= value; }
    }

    /// <summary>
    /// rfsOldState is the file's status before this pass, so handlers can compare it with the
    /// file's current status.
    /// </summary>
    protected internal void OnApplyRulesFile(RenameFile renameFile, RenameFile.Status rfsOldState)
    {
      if (_evntRulesApplyName != null)
      {
        _raeaRulesApplyNameArgs.SetState(renameFile, rfsOldState);

        _evntRulesApplyName(this, _raeaRulesApplyNameArgs);
      }
    }

    public event EventHandler RulesApplyNamesEnd
    {
      add { _evntRulesApplyNamesEnd += value; }
      remove { _evntRulesApplyNamesEnd -= value; }
    }

    protected internal void OnApplyRulesEnd()
    {
      if (_evntRulesApplyNamesEnd != null)
        _evntRulesApplyNamesEnd(this, EventArgs.Empty);

      // The change count is reset after End handlers have run and before the hold release that may
      // raise RenameFilesChanged.
      _renameFiles._ResetChangeCount();

      RenameFilesRelease();
    }

    #endregion

    public event EventHandler TagUpdateBegin
    {
      add { _evntTagUpdateBegin += value; }
      remove { _evntTagUpdateBegin -= value; }
    }

    protected internal void OnTagUpdateBegin()
    {
      if (_evntTagUpdateBegin != null)
        _evntTagUpdateBegin(this, EventArgs.Empty);
    }

    public event EventHandler TagUpdateEnd
    {
      add { _evntTagUpdateEnd += value; }
      remove { _evntTagUpdateEnd -= value; }
    }

    protected internal void OnTagUpdateEnd()
    {
      if (_evntTagUpdateEnd != null)
        _evntTagUpdateEnd(this, EventArgs.Empty);
    }

    #region rule change events

    public event RuleSetChangedEventHandler RuleSetAttached
    {
      add { _evntRuleSetAttached += value; }
      remove { _evntRuleSetAttached -= value; }
    }

    public event RuleSetChangedEventHandler RuleSetDetached
    {
      add { _evntRuleSetDetached += value; }
      remove { _evntRuleSetDetached -= value; }
    }

    #endregion

    public event DetectRenameFileEventHandler RenameFilterSelection
    {
      add { _evntRenameFilterSelection += value; }
      remove { _evntRenameFilterSelection -= value; }
    }

    public event EventHandler RenameFilesChanged
    {
      add { _evntRenameFilesChanged += value; }
      remove { _evntRenameFilesChanged -= value; }
    }

    protected internal void OnRenameFilesChanged()
    {
      // While a rule pass or another hold is active, EventTest fails and the event is dropped;
      // RenameFilesRelease raises it afterwards.
      if (_holdRenameFilesChanged.EventTest() && _evntRenameFilesChanged != null)
      {
        _evntRenameFilesChanged(this, EventArgs.Empty);
      }
    }

    internal void RenameFilesHold()
    {
      _holdRenameFilesChanged.Hold();
    }

    internal void RenameFilesRelease()
    {
      if (_holdRenameFilesChanged.Release())
      {
        OnRenameFilesChanged();
      }
    }

    #endregion

    #region members

    /// <summary>
    /// Must be paired with RefreshRelease.
    /// </summary>
    public void RefreshHold()
    {
      _holdRefreshFiles.Hold();
    }

    public void PhysicalRefreshStart()
    {
      if (_dispProcessor == null)
      {
        return;
      }

      if (_holdRefreshFiles.EventTest())
      {
        // The root directory, depth and entity filter are read at start time, so later changes to
        // them need a new refresh.
        RefreshPhysicalFilesParams parms = new RefreshPhysicalFilesParams
        {
          RenameSession = this,
          RootDir = _physicalFiles.RootDirectory,
          LongFileName = _bLongFileNames,
          TargetDepth = _physicalFiles.SubDirectoryDepth,
          Filter = _physicalFiles.EntityFilter
        };

        _dispProcessor.Start<RefreshPhysicalFilesAction, RefreshPhysicalFilesParams, RefreshPhysicalFilesResult>(parms,
          PhysicalRefreshComplete);
      }
    }

    private void PhysicalRefreshComplete(ITracker<Actions.Async.RefreshPhysicalFilesResult> tracker)
    { }

    /// <summary>
    /// Runs the refresh synchronously, with or without a background processor; unlike
    /// PhysicalRefreshStart it ignores holds.
    /// </summary>
    public void PhysicalRefreshDirect()
    {
      RefreshPhysicalFilesParams parms = new RefreshPhysicalFilesParams
      {
        RenameSession = this,
        RootDir = _physicalFiles.RootDirectory,
        LongFileName = _bLongFileNames,
        TargetDepth = _physicalFiles.SubDirectoryDepth,
        Filter = _physicalFiles.EntityFilter
      };

      (_dispProcessor ?? new Background()).Run<RefreshPhysicalFilesAction, RefreshPhysicalFilesParams, RefreshPhysicalFilesResult>(parms);
    }

    public void LocalRefreshStart()
    {
      if (_dispProcessor == null)
      {
        return;
      }

      if (_holdRefreshFiles.EventTest())
      {
        RefreshLocalFilesParams parms = new RefreshLocalFilesParams
        {
          RenameSession = this
        };

        _dispProcessor.Start<RefreshLocalFilesAction, RefreshLocalFilesParams, RefreshLocalFilesResult>(parms,
          LocalRefreshComplete);
      }
    }

    private void LocalRefreshComplete(ITracker<Actions.Async.RefreshLocalFilesResult> tracker)
    { }

    /// <summary>
    /// Release always starts a physical refresh, even if the start skipped during the hold was a
    /// local one.
    /// </summary>
    public void RefreshRelease()
    {
      if (_dispProcessor == null)
      {
        return;
      }

      if (_holdRefreshFiles.Release())
      {
        PhysicalRefreshStart();
      }
    }

    public void RefreshBlock(IEnumerable<PhysicalFile> pfcFiles)
    {
      _physicalFiles.RefreshBlock(pfcFiles);
    }

    /// <summary>
    /// Returns false both for no rule set and for an empty one.
    /// </summary>
    public bool HaveRules()
    {
      if (_rcRules == null)
        return false;

      if (_rcRules.Rules.Count == 0)
        return false;

      return true;
    }

    public void ApplyRulesHold()
    {
      _holdApplyRules.Hold();
    }

    public void ApplyRulesStart()
    {
      if (_dispProcessor == null)
      {
        return;
      }

      // A start skipped while held is not queued; ApplyRulesRelease runs one pass when Release
      // returns true.
      if (_holdApplyRules.EventTest())
      {
        UpdateRuleNamesParams parms = new UpdateRuleNamesParams
        {
          RenameSession = this
        };

        _dispProcessor.Start<UpdateRuleNamesAction, UpdateRuleNamesParams, UpdateRuleNamesResult>(parms,
          ApplyRulesComplete);
      }
    }

    private void ApplyRulesComplete(ITracker<Actions.Async.UpdateRuleNamesResult> tracker)
    { }

    public void ApplyRulesDirect()
    {
      UpdateRuleNamesParams parms = new UpdateRuleNamesParams
      {
        RenameSession = this
      };

      (_dispProcessor ?? new Background()).Run<UpdateRuleNamesAction, UpdateRuleNamesParams, UpdateRuleNamesResult>(parms);
    }

    /// <summary>
    /// Recomputes one file's new name on the calling thread by moving a processor context over the
    /// whole rename list to rfChange.Index and running the current rule set there; rfChange.Index
    /// must be that file's position in the list, and no rule-pass events or holds are involved.
    /// </summary>
    internal void ApplyRuleDirectSingle(RenameFile rfChange)
    {
      RenameRulesContext.ProcessorContext prcContext = new RenameRulesContext.ProcessorContext(_renameFiles);
      RenamingExecutor pfxExecutor = new RenamingExecutor(_rcRules);

      prcContext.MoveTo(rfChange.Index);

      rfChange.NewName = pfxExecutor.Execute(prcContext);
    }

    public void ApplyRulesRelease()
    {
      if (_dispProcessor == null)
      {
        return;
      }

      if (_holdApplyRules.Release())
      {
        ApplyRulesStart();
      }
    }

    /// <summary>
    /// Walks the rename list in order and keeps each file whose WillChange is true and whose Rename
    /// flag is set after the args are pointed at that index and any RenameFilterSelection handlers
    /// have run; one args instance serves every file.
    /// </summary>
    public RenameJobCollection GetRenameJobList()
    {
      RenameJobCollection retVal = new RenameJobCollection();

      int i = 0;
      DetectRenameFileEventArgs sel = new DetectRenameFileEventArgs(_renameFiles);

      for (; i < _renameFiles.Count; i++)
      {
        RenameFile rf = _renameFiles[i];

        if (rf.WillChange())
        {
          sel.SetState(i);

          if (_evntRenameFilterSelection != null)
            _evntRenameFilterSelection(this, sel);

          if (sel.Rename)
          {
            retVal.Add(rf);
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Returns null when there is no background processor, so callers must check the tracker before
    /// using it.
    /// </summary>
    public ITracker StartRename(RenameJobCollection jobCollection, bool bRollback)
    {
      if (_dispProcessor == null)
      {
        return null;
      }

      RenameFilesParams parms = new RenameFilesParams
      {
        Source = jobCollection,
        Rollback = bRollback
      };

      return _dispProcessor.Start<RenameFilesAction, RenameFilesParams, RenameFilesResult>(parms, RenameFilesComplete);
    }

    private void RenameFilesComplete(ITracker<Actions.Async.RenameFilesResult> tracker)
    { }

    #endregion

    #region internal

    /// <summary>
    /// Begin is raised before the three collections are cleared, so handlers still see the old
    /// contents.
    /// </summary>
    internal void _BGTPhysical_RefreshBegin()
    {
      OnFileRefreshBegin(true);

      _physicalFiles._Clear();
      _renameFiles._Clear();
      _conflictFiles.Clear();
    }

    internal void _BGTPhysical_AddFile(PhysicalFile pfNew)
    {
      _physicalFiles._Add(pfNew);
      // Every scanned file is registered for conflict checks, including files the filter hides;
      // only matching files get a rename entry and a PhysicalLoad event.
      _conflictFiles.AddFile(pfNew.LocalPath + pfNew.FileName, null);

      if (_ffFilter.FileMatches(pfNew.LocalFilePath))
      {
        RenameFile rfNew = _renameFiles._Add(pfNew);

        OnRefreshFile(rfNew, FileUpdateType.PhysicalLoad);
      }
    }

    /// <summary>
    /// Update and delete raise RefreshFile only when _Update or _Remove returns an entry, and they
    /// leave the conflict register unchanged.
    /// </summary>
    internal void _BGTPhysical_UpdateFile(PhysicalFile pfUpdate)
    {
      RenameFile rfUpdate = _renameFiles._Update(pfUpdate);

      if (rfUpdate != null)
        OnRefreshFile(rfUpdate, FileUpdateType.PhysicalRefresh);
    }

    internal void _BGTPhysical_DeleteFile(PhysicalFile pfRemove)
    {
      RenameFile rfDelete = _renameFiles._Remove(pfRemove);

      if (rfDelete != null)
        OnRefreshFile(rfDelete, FileUpdateType.PhysicalDelete);
    }

    /// <summary>
    /// A complete pass raises FileRefreshEnd and starts a rule pass; an incomplete one empties all
    /// three collections and raises no End event, so listeners receive Begin without End.
    /// </summary>
    internal void _BGTPhysical_RefreshEnd(bool bComplete)
    {
      if (bComplete)
      {
        OnFileRefreshEnd(true);

        ApplyRulesStart();
      }
      else
      {
        _physicalFiles._Clear();
        _renameFiles._Clear();
        _conflictFiles.Clear();
      }
    }

    /// <summary>
    /// Physical files are kept, and only the rename list and the conflict register are rebuilt.
    /// </summary>
    internal void _BGTLocal_RefreshBegin()
    {
      OnFileRefreshBegin(false);

      _renameFiles._Clear();
      _conflictFiles.Clear();
    }

    /// <summary>
    /// Works like _BGTPhysical_AddFile except that the physical collection is left untouched.
    /// </summary>
    internal void _BGTLocal_FilterFile(PhysicalFile pfNew)
    {
      _conflictFiles.AddFile(pfNew.LocalPath + pfNew.FileName, null);

      if (_ffFilter.FileMatches(pfNew.LocalFilePath))
      {
        RenameFile rfNew = _renameFiles._Add(pfNew);

        OnRefreshFile(rfNew, FileUpdateType.PhysicalLoad);
      }
    }

    /// <summary>
    /// On an incomplete pass the physical files survive, but the rename list and the conflict
    /// register stay empty until the next refresh.
    /// </summary>
    internal void _BGTLocal_RefreshEnd(bool bComplete)
    {
      if (bComplete)
      {
        OnFileRefreshEnd(false);

        ApplyRulesStart();
      }
      else
      {
        _renameFiles._Clear();
        _conflictFiles.Clear();
      }
    }

    internal void _BGTRules_NameUpdateBegin()
    {
      OnApplyRulesBegin();
    }

    internal void _BGTRules_NameUpdate(RenameFile rfNew, RenameFile.Status rfsOldState)
    {
      OnApplyRulesFile(rfNew, rfsOldState);
    }

    /// <summary>
    /// On an incomplete rule pass OnApplyRulesEnd is not called, but the RenameFilesChanged hold
    /// taken at the start is still released.
    /// </summary>
    internal void _BGTRules_NameUpdateEnd(bool bComplete)
    {
      if (bComplete)
      {
        GC.Collect();
        OnApplyRulesEnd();
      }
      else
        RenameFilesRelease();
    }

    internal void _BGTTags_LoadBegin()
    {
      OnTagUpdateBegin();
    }

    internal void _BGTTags_Load()
    {
    }

    /// <summary>
    /// Only a complete tag load raises TagUpdateEnd and reapplies rules; an incomplete one does
    /// nothing here, so no End event follows Begin.
    /// </summary>
    internal void _BGTTags_LoadEnd(bool bComplete)
    {
      if (bComplete)
      {
        GC.Collect();
        OnTagUpdateEnd();

        ApplyRulesStart();
      }
    }

    #endregion

    #region events

    private void Filter_FilterChanged(object sender, EventArgs e)
    {
      LocalRefreshStart();
    }

    private void RuleSet_RuleChange(object sender, RenamingRuleChangeEventArgs args)
    {
      // Only evaluation (rules added, removed or a batch), order and property changes trigger
      // reapplication; other actions are ignored.
      switch (args.Action)
      {
        case RenamingRuleChangeAction.Added:
        case RenamingRuleChangeAction.Removed:
        case RenamingRuleChangeAction.BatchComplete:
        case RenamingRuleChangeAction.Moved:
        case RenamingRuleChangeAction.Changed:
          {
            ApplyRulesStart();
            break;
          }
      }
    }

    #endregion
  }
}
