/*
 * Re-runs the session's local filtering over every physical file the session already holds, on the
 * async worker. Execute brackets the pass with _BGTLocal_RefreshBegin and _BGTLocal_RefreshEnd.
 * Each file's RenameFile link is cleared before the file is handed to _BGTLocal_FilterFile. The
 * end call receives monitor.Running after a normal pass and true after an exception; the empty
 * result and the "Loaded" message are set in both cases.
 */
using System;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Text.Extensions;
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Model;
using WelmeLio.Core.Architecture.Logging.Extentions;

namespace FileWrangler.Engine.Actions.Async
{
  //========================================================
  public class RefreshLocalFilesParams
  //========================================================
  {
    #region Members (1) 

    // Public Properties (1) 

    public Session RenameSession { get; set; }

    #endregion Members 

  }

  //--------------------------------------------------------
  public class RefreshLocalFilesResult
  //--------------------------------------------------------
  {
  }

  //--------------------------------------------------------
  public class RefreshLocalFilesAction : IAsynAction<RefreshLocalFilesParams, RefreshLocalFilesResult>
  //--------------------------------------------------------
  {
    //--------------------------------------------------------
    public void Initialise(Monitor<RefreshLocalFilesParams, RefreshLocalFilesResult> monitor)
    //--------------------------------------------------------
    {
    }

    //--------------------------------------------------------
    public void Execute(Monitor<RefreshLocalFilesParams, RefreshLocalFilesResult> monitor)
    //--------------------------------------------------------
    {
      Session session = monitor.Parameter.RenameSession;

      monitor.SetMessageTemplate("Refreshing files");
      
      try
      {
        PhysicalFileCollection arrFiles = session.PhysicalFiles;

        // Begin is called inside the try, and the end call appears on both the normal and the
        // exception path, so every begin reaches a matching end.
        session._BGTLocal_RefreshBegin();

        // The running check is made before each file, so stopping the monitor leaves the remaining
        // files unfiltered and ends the pass early.
        for (int x = 0; x < arrFiles.Count && monitor.Running; x++)
        {
          PhysicalFile pfEntry = arrFiles[x];
          // This drops the RenameFile link from any earlier pass before the file is filtered
          // again; a file the loop never reaches because the monitor stopped keeps its old link.
          pfEntry.RenameFile = null;
          session._BGTLocal_FilterFile(pfEntry);

        }
        
        session._BGTLocal_RefreshEnd(monitor.Running);
      }
      catch (Exception exp)
      {
        // The exception is logged and not rethrown, and true is passed to the end call in place of
        // monitor.Running.
        AppLog.Output.WriteError("Refreshing files", exp);

        session._BGTLocal_RefreshEnd(true);
      }

      monitor.Result = new RefreshLocalFilesResult();

      monitor.SetMessageTemplate("Loaded");
    }

    //--------------------------------------------------------
    public void Abandon()
    //--------------------------------------------------------
    {
    }
  }
}
