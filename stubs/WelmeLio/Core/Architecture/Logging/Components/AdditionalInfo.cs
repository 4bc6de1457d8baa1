// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Logging.Components
{
    using System;

    /// <summary>
    /// What a sink writes beside each message.
    /// </summary>
    [Flags]
    public enum AdditionalInfo
    {
        ThreadInfo = 1,
        ClassName = 2
    }
}
