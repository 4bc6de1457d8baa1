// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Logging.Extentions
{
    using System;
    using WelmeLio.Core.Architecture.Logging.Components;
    using WelmeLio.Core.Architecture.Logging.LogSinks;

    /// <summary>
    /// Writing to a log.
    /// </summary>
    public static class LogOutputExtensions
    {
        public static void WriteError(this LogOutput output, string strMessage, Exception exp)
        {
            foreach (LogFileSink sink in output.Sinks.ToArray())
            {
                sink.Write(MessageType.Error, strMessage, exp);
            }
        }
    }
}
