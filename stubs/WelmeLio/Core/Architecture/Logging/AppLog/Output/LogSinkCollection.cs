// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Logging.AppLog.Output
{
    using System.Collections.Generic;
    using WelmeLio.Core.Architecture.Logging.LogSinks;

    /// <summary>
    /// The sinks that the application log writes to.
    /// </summary>
    public class LogSinkCollection
    {
        private readonly List<LogFileSink> _lstSinks = new List<LogFileSink>();

        public void Add(LogFileSink sink)
        {
            lock (_lstSinks)
            {
                _lstSinks.Add(sink);
            }
        }

        /// <summary>
        /// Removes every sink; bClose is kept for the callers, the log file is closed by its owner.
        /// </summary>
        public void Clear(bool bClose)
        {
            lock (_lstSinks)
            {
                _lstSinks.Clear();
            }
        }

        internal LogFileSink[] ToArray()
        {
            lock (_lstSinks)
            {
                return _lstSinks.ToArray();
            }
        }
    }
}
