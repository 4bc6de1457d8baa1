// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Logging.LogSinks
{
    using System;
    using System.Text;
    using System.Threading;
    using WelmeLio.Core.Architecture.Logging.Components;
    using WelmeLio.Core.Architecture.Logging.Direct;

    /// <summary>
    /// Writes the log messages of the chosen types to a log file.
    /// </summary>
    public class LogFileSink
    {
        private readonly MessageType _mtTypes;
        private readonly AdditionalInfo _aiInfo;
        private readonly LogFile _lfTarget;

        public LogFileSink(MessageType mtTypes, AdditionalInfo aiInfo, LogFile lfTarget)
        {
            _mtTypes = mtTypes;
            _aiInfo = aiInfo;
            _lfTarget = lfTarget;
        }

        internal void Write(MessageType mtType, string strMessage, Exception exp)
        {
            if ((_mtTypes & mtType) == 0)
            {
                return;
            }

            StringBuilder sbLine = new StringBuilder();
            sbLine.Append(DateTime.Now.ToString("s")).Append(' ').Append(mtType);

            if ((_aiInfo & AdditionalInfo.ThreadInfo) != 0)
            {
                sbLine.Append(" [thread ").Append(Thread.CurrentThread.ManagedThreadId).Append(']');
            }

            if ((_aiInfo & AdditionalInfo.ClassName) != 0 && exp?.TargetSite != null)
            {
                sbLine.Append(' ').Append(exp.TargetSite.DeclaringType);
            }

            sbLine.Append(": ").Append(strMessage);

            if (exp != null)
            {
                sbLine.AppendLine().Append(exp);
            }

            _lfTarget.WriteLine(sbLine.ToString());
        }
    }
}
