/*
 * Recomputes the new name of every RenameFile in the session by running the session's rule set
 * against each file on the async worker. A ProcessorContext over the collection is moved to each
 * index in turn, so the RenamingExecutor works on that file. Each file's previous name state is
 * reported through _BGTRules_NameUpdate, and the whole pass is bracketed by
 * _BGTRules_NameUpdateBegin and _BGTRules_NameUpdateEnd. If the conflict timestamp has moved by
 * the end of a completed pass, the states of the whole collection are refreshed.
 */
using System;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Text.Extensions;
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.RenameRules;
using FileWrangler.Engine.RenameRulesContext;
using FileWrangler.Engine.Operation.Model;

namespace FileWrangler.Engine.Actions.Async
{
  //--------------------------------------------------------
  public class UpdateRuleNamesParams
  //--------------------------------------------------------
  {
    /// <summary>
    /// The session supplies the files, the rule set and the conflict tracker that the pass reads.
    /// </summary>
    public Session RenameSession { get; set; }
  }

  //--------------------------------------------------------
  public class UpdateRuleNamesResult
  //--------------------------------------------------------
  {
  }

  //--------------------------------------------------------
  public class UpdateRuleNamesAction : IAsynAction<UpdateRuleNamesParams, UpdateRuleNamesResult>
  //--------------------------------------------------------
  {
    //--------------------------------------------------------
    public void Initialise(Monitor<UpdateRuleNamesParams, UpdateRuleNamesResult> monitor)
    //--------------------------------------------------------
    {
    }

    //--------------------------------------------------------
    public void Execute(Monitor<UpdateRuleNamesParams, UpdateRuleNamesResult> monitor)
    //--------------------------------------------------------
    {
      Session session = monitor.Parameter.RenameSession;

      monitor.SetMessageTemplate("Updating names");

      try
      { 
        RenameFileCollection arrFiles;
        RenamingExecutor rseExecutor;
        ProcessorContext pcContext;
        // This snapshot is taken before anything changes and is compared after the loop to detect
        // whether conflicts changed during the pass.
        DateTime dtmLastUpdate = session.Conflicts.LastTotalChange;

        session._BGTRules_NameUpdateBegin();

        arrFiles = session.RenameFiles;
        rseExecutor = new RenamingExecutor(session.RuleSet);
        pcContext = new ProcessorContext(arrFiles);

        // The progress range equals the file count, and positions are reported 1-based. For
        // example, three files report 1, 2 and 3.
        monitor.Initialise(arrFiles.Count);

        for (int x = 0; monitor.Running && x < arrFiles.Count; x++)
        {
          monitor.UpdateProgress(x + 1);

          RenameFile rfCurrent = arrFiles[x];
          // The context must point at index x before Execute is called, because the executor
          // receives only the context and not the file.
          pcContext.MoveTo(x);

          RenameFile.Status rfsOldState;
          if (rseExecutor.IsEmpty() == false)
          {
            // The old state is read before NewName is assigned, so the value passed to the session
            // is the state from before this pass.
            rfsOldState = rfCurrent.NewNameState;
            rfCurrent.NewName = rseExecutor.Execute(pcContext);

          }
          else
          {
            // With no rules, the name is reset to the current name and the old state is reported
            // as SameName, whatever the file's actual earlier state was.
            rfsOldState = RenameFile.Status.SameName;
            rfCurrent.NewName = rfCurrent.CurrentName;
          }

          session._BGTRules_NameUpdate(rfCurrent, rfsOldState);
        }

        // The refresh is skipped when the monitor was stopped, because the loop may have left some
        // files unprocessed.
        if (monitor.Running && dtmLastUpdate != session.Conflicts.LastTotalChange)
        {
          arrFiles._UpdateNewNameStates();
        }

        session._BGTRules_NameUpdateEnd(monitor.Running);
      }
      catch (Exception exp)
      {
        // The exception is logged and not rethrown, and true is passed to the end call in place of
        // monitor.Running.
        AppLog.Output.WriteError("Updating names", exp);

        session._BGTRules_NameUpdateEnd(true);
      }
    }




    //--------------------------------------------------------
    public void Abandon()
    //--------------------------------------------------------
    {
    }
  }
}
