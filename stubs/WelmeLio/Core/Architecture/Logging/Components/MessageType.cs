// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Logging.Components
{
    using System;

    /// <summary>
    /// Kinds of log message a sink takes.
    /// </summary>
    [Flags]
    public enum MessageType
    {
        Error = 1,
        All = Error
    }
}
