// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.AsyncWorker
{
    using System.Threading;
    using WelmeLio.Core.Architecture.Interface;

    /// <summary>
    /// What an action sees of its run: its parameter, its result, progress, and whether to go on.
    /// </summary>
    public class Monitor<TP, TR> : IMonitor, ITracker<TR>
    {
        private volatile bool _bRunning = true;
        private volatile bool _bActive = true;
        private int _intTotal;
        private int _intPosition;
        private string _strMessage = string.Empty;

        public Monitor(TP parameter)
        {
            Parameter = parameter;
        }

        public TP Parameter { get; }

        public TR Result { get; set; }

        public bool Running => _bRunning;

        public void SetMessageTemplate(string strTemplate)
        {
            _strMessage = strTemplate ?? string.Empty;
        }

        public void Initialise(int intTotal)
        {
            Interlocked.Exchange(ref _intTotal, intTotal);
            Interlocked.Exchange(ref _intPosition, 0);
        }

        public void UpdateProgress(int intPosition)
        {
            Interlocked.Exchange(ref _intPosition, intPosition);
        }

        public bool IsActive()
        {
            return _bActive;
        }

        internal void End()
        {
            _bRunning = false;
            _bActive = false;
        }
    }
}
