// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;
    using WelmeLio.Core.Architecture.AsyncWorker;
    using WelmeLio.Core.Architecture.Interface;
    using WelmeLio.Core.Architecture.Logging.Extentions;

    /// <summary>
    /// Runs actions one after another on its own worker thread, started by the first Start, or on the
    /// calling thread (Run).
    /// </summary>
    public class Background
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private Thread _thread;

        /// <summary>
        /// Queues the action; the callback gets the tracker when the action has ended.
        /// </summary>
        public ITracker Start<TAction, TP, TR>(TP parameter, Action<ITracker<TR>> actComplete)
            where TAction : IAsynAction<TP, TR>, new()
        {
            Monitor<TP, TR> monitor = new Monitor<TP, TR>(parameter);

            lock (_queue)
            {
                if (_thread == null)
                {
                    _thread = new Thread(Work) { IsBackground = true, Name = "Background" };
                    _thread.Start();
                }
            }

            _queue.Add(() =>
            {
                Execute<TAction, TP, TR>(monitor);
                actComplete?.Invoke(monitor);
            });

            return monitor;
        }

        /// <summary>
        /// Runs the action on the calling thread and gives its result.
        /// </summary>
        public TR Run<TAction, TP, TR>(TP parameter)
            where TAction : IAsynAction<TP, TR>, new()
        {
            Monitor<TP, TR> monitor = new Monitor<TP, TR>(parameter);

            Execute<TAction, TP, TR>(monitor);

            return monitor.Result;
        }

        private static void Execute<TAction, TP, TR>(Monitor<TP, TR> monitor)
            where TAction : IAsynAction<TP, TR>, new()
        {
            TAction action = new TAction();

            try
            {
                action.Initialise(monitor);
                action.Execute(monitor);
            }
            catch (Exception exp)
            {
                action.Abandon();
                AppLog.Output.WriteError(typeof(TAction).Name, exp);
            }
            finally
            {
                monitor.End();
            }
        }

        private void Work()
        {
            foreach (Action actWork in _queue.GetConsumingEnumerable())
            {
                actWork();
            }
        }
    }
}
