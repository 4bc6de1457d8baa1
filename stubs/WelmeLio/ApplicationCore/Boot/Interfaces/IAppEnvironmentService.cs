// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>
    /// Where the program runs from and keeps its data.
    /// </summary>
    public interface IAppEnvironmentService
    {
        string ProductName { get; }

        string ExeDirectory { get; }

        string ExeName { get; }

        string UserDataPath { get; }
    }
}
