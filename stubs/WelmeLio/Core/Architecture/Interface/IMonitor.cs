// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.Interface
{
    /// <summary>
    /// Progress and cancellation of running work.
    /// </summary>
    public interface IMonitor
    {
        bool Running { get; }

        void SetMessageTemplate(string strTemplate);

        void Initialise(int intTotal);

        void UpdateProgress(int intPosition);
    }
}
