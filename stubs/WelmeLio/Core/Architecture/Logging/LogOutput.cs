// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Logging
{
    using WelmeLio.Core.Architecture.Logging.AppLog.Output;

    /// <summary>
    /// One log: the sinks its messages go to.
    /// </summary>
    public class LogOutput
    {
        public LogSinkCollection Sinks { get; } = new LogSinkCollection();
    }
}
