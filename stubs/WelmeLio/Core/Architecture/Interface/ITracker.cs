// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Interface
{
    /// <summary>
    /// Handle on work started in the background.
    /// </summary>
    public interface ITracker
    {
        /// <summary>
        /// True until the work has ended.
        /// </summary>
        bool IsActive();
    }

    /// <summary>
    /// Handle on background work that gives a result.
    /// </summary>
    public interface ITracker<TR> : ITracker
    {
    }
}
