/*
 * Provides event data that one instance reuses across the files of a RenameFileCollection.
 * SetState moves the instance to a new index and resets Rename to true, so a handler's Rename
 * value lasts only until the next SetState call. RenameFile is read from the collection at the
 * current index, which is -1 until SetState first runs.
 */
using System;
using FileWrangler.Engine.Operation.Model;

namespace FileWrangler.Engine.Operation.Events
{
  public delegate void DetectRenameFileEventHandler(object sender, DetectRenameFileEventArgs e);

  //--------------------------------------------------------
  public class DetectRenameFileEventArgs : EventArgs
  //--------------------------------------------------------
  {
    #region Fields (2) 

    private readonly RenameFileCollection _rfcSource;

    private bool _bRename = true;
    private int _intIndex = -1;

    #endregion Fields 

    #region Constructors (1) 

    /// <summary>
    /// The index starts at -1 and Rename starts as true, so RenameFile must not be read before
    /// SetState has set a valid index.
    /// </summary>
    internal DetectRenameFileEventArgs(RenameFileCollection rfcSource)
    {
      _rfcSource = rfcSource;
    }

    #endregion Constructors 

    #region Properties (3) 

    public int Index
    {
      get { return _intIndex; }
    }

    public RenameFile RenameFile
    {
      get { return _rfcSource[_intIndex]; }
    }

    public bool Rename
    {
      get { return _bRename; }
      set { _bRename = value; }
    }

    #endregion Properties 

    #region Methods (1) 

    // Internal Methods (1) 

    internal void SetState(int intNewIndex)
    {
      _intIndex = intNewIndex;
      _bRename = true;
    }

    #endregion Methods 
  }

}
