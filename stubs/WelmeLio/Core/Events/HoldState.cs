// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Events
{
    using System.Threading;

    /// <summary>
    /// Counts holds on an event; the event may fire only while nothing holds it.
    /// </summary>
    public class HoldState
    {
        private int _intHolds;

        public void Hold()
        {
            Interlocked.Increment(ref _intHolds);
        }

        /// <summary>
        /// True when the last hold was released.
        /// </summary>
        public bool Release()
        {
            return Interlocked.Decrement(ref _intHolds) == 0;
        }

        /// <summary>
        /// True when nothing holds the event.
        /// </summary>
        public bool EventTest()
        {
            return Volatile.Read(ref _intHolds) <= 0;
        }
    }
}
