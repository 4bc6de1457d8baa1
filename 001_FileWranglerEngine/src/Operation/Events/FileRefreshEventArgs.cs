/*
 * Event data for a file refresh, carrying one flag, Physical, which is fixed when the instance is
 * constructed. The constructor is internal, so only this assembly creates these arguments. The
 * matching handler delegate is declared beside the class.
 */
using System;

namespace FileWrangler.Engine.Operation.Events
{
  public delegate void FileRefreshEventHandler(object sender, FileRefreshEventArgs e);

  //--------------------------------------------------------
  public class FileRefreshEventArgs : EventArgs
  //--------------------------------------------------------
  {
    #region Fields (1) 

    private readonly bool _mBPhysical;

    #endregion Fields 

    #region Constructors (1) 

    internal FileRefreshEventArgs(bool bPhysical)
    {
      _mBPhysical = bPhysical;
    }

    #endregion Constructors 

    #region Properties (1) 

    public bool Physical
    {
      get { return _mBPhysical; }
    }

    #endregion Properties 
  }

}
