/*
 * Reusable event data pairing a RenameFile with a FileUpdateType. A new instance starts with no
 * item and PhysicalLoad, and the internal SetState overwrites both values together. Item and
 * Change therefore reflect only the latest SetState call.
 */
using System;
using FileWrangler.Engine.Operation.Model;

namespace FileWrangler.Engine.Operation.Events
{
  public delegate void FileUpdateEventHandler(object sender, FileUpdateEventArgs e);

  //--------------------------------------------------------
  public class FileUpdateEventArgs : EventArgs
  //--------------------------------------------------------
  {
    #region Fields (2) 

    private RenameFile _rfUpdate;
    private FileUpdateType _utChange;

    #endregion Fields 

    #region Constructors (1) 

    internal FileUpdateEventArgs()
    {
      SetState(null, FileUpdateType.PhysicalLoad);
    }

    #endregion Constructors 

    #region Properties (2) 

    public RenameFile Item
    {
      get { return _rfUpdate; }
    }

    public FileUpdateType Change
    {
      get { return _utChange; }
    }

    #endregion Properties 

    #region Methods (1) 

    // Internal Methods (1) 

    internal void SetState(RenameFile rfUpdate, FileUpdateType utChange)
    {
      _rfUpdate = rfUpdate;
      _utChange = utChange;
    }

    #endregion Methods 
  }

  //--------------------------------------------------------
  public enum FileUpdateType
  //--------------------------------------------------------
  {
    /// <summary>
    /// PhysicalLoad is member 0, which is the enum's default value and the value used when an
    /// instance is constructed. The four change types are valued 0 to 3 in declaration order.
    /// </summary>
    PhysicalLoad,
    PhysicalRefresh,
    PhysicalDelete,
    RuleChange,
  }

}
