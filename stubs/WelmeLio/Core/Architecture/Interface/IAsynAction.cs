// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Interface
{
    using WelmeLio.Core.Architecture.AsyncWorker;

    /// <summary>
    /// A piece of work that a Background runs: Initialise, then Execute; Abandon when it is dropped.
    /// </summary>
    public interface IAsynAction<TP, TR>
    {
        void Initialise(Monitor<TP, TR> monitor);

        void Execute(Monitor<TP, TR> monitor);

        void Abandon();
    }
}
