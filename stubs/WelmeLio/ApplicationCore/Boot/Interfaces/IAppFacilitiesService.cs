// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>
    /// An application service; FileWrangler only registers and removes it.
    /// </summary>
    public interface IAppFacilitiesService
    {
    }
}
