/*
 * Runs a rename pass or a rollback pass over a RenameJobCollection on the async worker. The
 * Rollback flag selects exactly one of RollbackFiles or RenameFiles, and both receive the monitor.
 * Execute sets the message templates and stores an empty result around that single call.
 */
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Text.Extensions;
using FileWrangler.Engine.Operation.Model;

namespace FileWrangler.Engine.Actions.Async
{
  //--------------------------------------------------------
  public class RenameFilesParams
  //--------------------------------------------------------
  {
    /// <summary>
    /// The collection does all of the work through its own methods, so it must be set before
    /// Execute runs.
    /// </summary>
    public RenameJobCollection Source { get; set; }
    /// <summary>
    /// True undoes the jobs with RollbackFiles, and false performs them with RenameFiles.
    /// </summary>
    public bool Rollback { get; set; }
  }

  //--------------------------------------------------------
  public class RenameFilesResult
  //--------------------------------------------------------
  {
  }

  //--------------------------------------------------------
  public class RenameFilesAction : IAsynAction<RenameFilesParams, RenameFilesResult>
  //--------------------------------------------------------
  {
    //--------------------------------------------------------
    public void Initialise(Monitor<RenameFilesParams, RenameFilesResult> monitor)
    //--------------------------------------------------------
    {
    }

    //--------------------------------------------------------
    public void Execute(Monitor<RenameFilesParams, RenameFilesResult> monitor)
    //--------------------------------------------------------
    {
      monitor.SetMessageTemplate("Loading row <%TaskPosition%>");

      // There is no try/catch here, so an exception from the collection leaves Execute before the
      // result and the "Loaded" message are set.
      if (monitor.Parameter.Rollback)
      {
        monitor.Parameter.Source.RollbackFiles(monitor);
      }
      else
      {
        monitor.Parameter.Source.RenameFiles(monitor);
      }


      monitor.Result = new RenameFilesResult();

      monitor.SetMessageTemplate("Loaded");
    }

    //--------------------------------------------------------
    public void Abandon()
    //--------------------------------------------------------
    {
    }
  }
}
