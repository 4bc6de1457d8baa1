/*
 * Declares two event-data classes and their handler delegates. RuleAppliedEventArgs carries a
 * RenameFile and its earlier name Status; a new instance starts with null and SameName.
 * RuleSetChangedEventArgs holds a RenamingRules reference that is fixed at construction.
 */
using System;
using FileWrangler.Engine.Operation.Model;
using FileWrangler.Engine.RenameRules;

namespace FileWrangler.Engine.Operation.Events
{
  public delegate void RuleAppliedEventHandler(object sender, RuleAppliedEventArgs e);

  public delegate void RuleSetChangedEventHandler(object sender, RuleSetChangedEventArgs e);

  //--------------------------------------------------------
  public class RuleAppliedEventArgs : EventArgs
  //--------------------------------------------------------
  {
    #region Fields (2) 

    private RenameFile _rfUpdate;
    private RenameFile.Status _rfsOldState;

    #endregion Fields 

    #region Constructors (1) 

    internal RuleAppliedEventArgs()
    {
      SetState(null, RenameFile.Status.SameName);
    }

    #endregion Constructors 

    #region Properties (2) 

    public RenameFile Item
    {
      get { return _rfUpdate; }
    }

    public RenameFile.Status OldNameState
    {
      get { return _rfsOldState; }
    }

    #endregion Properties 

    #region Methods (2) 

    // Internal Methods (2) 

    internal void SetState(RenameFile rfUpdate)
    {
      // Only the file is replaced here, so OldNameState keeps whatever the previous two-argument
      // call set. Callers that need a fresh old state must use the other overload.
      _rfUpdate = rfUpdate;
    }

    internal void SetState(RenameFile rfUpdate, RenameFile.Status rfsOldState)
    {
      _rfUpdate = rfUpdate;
      _rfsOldState = rfsOldState;
    }

    #endregion Methods 
  }

  //--------------------------------------------------------
  public class RuleSetChangedEventArgs : EventArgs
  //--------------------------------------------------------
  {
    #region Fields (1) 

    private readonly RenamingRules _rfUpdate;

    #endregion Fields 

    #region Constructors (1) 

    internal RuleSetChangedEventArgs(RenamingRules rfUpdate)
    {
      _rfUpdate = rfUpdate;
    }

    #endregion Constructors 

    #region Properties (1) 

    public RenamingRules Item
    {
      get { return _rfUpdate; }
    }

    #endregion Properties 
  }

}
