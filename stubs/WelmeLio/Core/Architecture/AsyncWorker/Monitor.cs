// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.AsyncWorker
{
    using WelmeLio.Core.Architecture.Interface;

    /// <summary>
    /// What an action sees of its run: its parameter, its result, and whether to go on. Progress is
    /// not shown here (there is no progress window), as with MonitorEmpty.
    /// </summary>
    public class Monitor<TP, TR> : IMonitor, ITracker<TR>
    {
        private volatile bool _bRunning = true;

        public Monitor(TP parameter)
        {
            Parameter = parameter;
        }

        public TP Parameter { get; }

        public TR Result { get; set; }

        public bool Running => _bRunning;

        public void SetMessageTemplate(string strTemplate)
        {
        }

        public void Initialise(int intTotal)
        {
        }

        public void UpdateProgress(int intPosition)
        {
        }

        public bool IsActive()
        {
            return _bRunning;
        }

        internal void End()
        {
            _bRunning = false;
        }
    }
}
