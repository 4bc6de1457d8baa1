// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Services
{
    /// <summary>
    /// How an application starts: directly (a command line tool).
    /// </summary>
    public enum StartupType
    {
        Direct
    }
}
