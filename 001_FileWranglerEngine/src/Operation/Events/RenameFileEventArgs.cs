/*
 * Reusable event data bound to one RenameJobCollection. SetState moves it to an index and resets
 * Proceed to true, so a handler's Proceed choice lasts only until the next call. Item is read from
 * the collection at the current index, which the constructor sets to -1.
 */
using System;
using FileWrangler.Engine.Operation.Model;

namespace FileWrangler.Engine.Operation.Events
{
  public delegate void RenameFileEventHandler(object sender, RenameFileEventArgs e);

  //--------------------------------------------------------
  public class RenameFileEventArgs : EventArgs
  //--------------------------------------------------------
  {
    #region Fields (3) 

    private bool _bProceed;
    private int _intIndex;
    private readonly RenameJobCollection _rfcOwner;

    #endregion Fields 

    #region Constructors (1) 

    internal RenameFileEventArgs(RenameJobCollection rfcOwner)
    {
      _rfcOwner = rfcOwner;
      SetState(-1);
    }

    #endregion Constructors 

    #region Properties (3) 

    public int Index
    {
      get { return _intIndex; }
    }

    public RenameJob Item
    {
      get { return _rfcOwner[_intIndex]; }
    }

    public bool Proceed
    {
      get { return _bProceed; }
      set { _bProceed = value; }
    }

    #endregion Properties 

    #region Methods (1) 

    // Internal Methods (1) 

    internal void SetState(int intNewIndex)
    {
      _intIndex = intNewIndex;
      _bProceed = true;
    }

    #endregion Methods 
  }

}
