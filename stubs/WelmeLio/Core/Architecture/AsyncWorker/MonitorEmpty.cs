// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.AsyncWorker
{
    using WelmeLio.Core.Architecture.Interface;

    /// <summary>
    /// A monitor for work run directly: always running, progress is not shown.
    /// </summary>
    public class MonitorEmpty : IMonitor
    {
        public bool Running => true;

        public void SetMessageTemplate(string strTemplate)
        {
        }

        public void Initialise(int intTotal)
        {
        }

        public void UpdateProgress(int intPosition)
        {
        }
    }
}
