/*
 * Declares an asynchronous action whose parameter and result classes carry no data. Of its
 * Initialise, Execute and Abandon entry points, only Execute has a body. Execute sets a progress
 * message template, stores a new empty result on the monitor, and then switches the message to
 * "Loaded".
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
  public class ReadFileTagsParams
  //--------------------------------------------------------
  {
  }

  //--------------------------------------------------------
  public class ReadFileTagsResult
  //--------------------------------------------------------
  {
  }

  //--------------------------------------------------------
  public class ReadFileTagsAction : IAsynAction<ReadFileTagsParams, ReadFileTagsResult>
  //--------------------------------------------------------
  {
    //--------------------------------------------------------
    public void Initialise(Monitor<ReadFileTagsParams, ReadFileTagsResult> monitor)
    //--------------------------------------------------------
    {
    }

    //--------------------------------------------------------
    public void Execute(Monitor<ReadFileTagsParams, ReadFileTagsResult> monitor)
    //--------------------------------------------------------
    {
      monitor.SetMessageTemplate("Loading row <%TaskPosition%>");

      // The result object is empty, so a caller learns only that Execute reached this point and
      // gets no data back.
      monitor.Result = new ReadFileTagsResult();

      monitor.SetMessageTemplate("Loaded");
    }

    //--------------------------------------------------------
    public void Abandon()
    //--------------------------------------------------------
    {
    }
  }
}
