// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Logging.Direct
{
    using System.IO;

    /// <summary>
    /// The application's log file, Application.log in the given directory.
    /// </summary>
    public class LogFile
    {
        private readonly object _objLock = new object();
        private StreamWriter _swLog;

        public LogFile(string strDirectory)
        {
            Directory.CreateDirectory(strDirectory);
            _swLog = new StreamWriter(Path.Combine(strDirectory, "Application.log"), true) { AutoFlush = true };
        }

        public void Close()
        {
            lock (_objLock)
            {
                _swLog?.Dispose();
                _swLog = null;
            }
        }

        internal void WriteLine(string strLine)
        {
            lock (_objLock)
            {
                _swLog?.WriteLine(strLine);
            }
        }
    }
}
