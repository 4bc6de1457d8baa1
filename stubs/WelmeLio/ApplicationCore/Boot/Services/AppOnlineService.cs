// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Services
{
    using WelmeLio.ApplicationCore.Boot.Interfaces;

    /// <summary>
    /// The framework's IAppOnlineService; it offers nothing that FileWrangler calls.
    /// </summary>
    public class AppOnlineService : IAppOnlineService
    {
    }
}
