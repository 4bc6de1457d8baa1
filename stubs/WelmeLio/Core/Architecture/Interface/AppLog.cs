// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Interface
{
    using WelmeLio.Core.Architecture.Logging;

    /// <summary>
    /// The application log.
    /// </summary>
    public static class AppLog
    {
        public static LogOutput Output { get; } = new LogOutput();
    }
}
