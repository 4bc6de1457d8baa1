// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
// The licence check is not rebuilt: this stand-in always refuses (no full functionality, no licence
// found, not registered), and nothing can make it pass.
namespace WelmeLio.ApplicationCore.Boot.Services
{
    using WelmeLio.ApplicationCore.Boot.Interfaces;
    using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;

    /// <summary>
    /// The framework's licence service; it finds no licence.
    /// </summary>
    internal sealed class AppLicenseService : IAppLicenseService
    {
        public ApplicationMode ApplicationMode => ApplicationMode.Unregistered;

        public bool IsFullFunctionality()
        {
            return false;
        }

        public bool CheckLicensesDirect()
        {
            return false;
        }
    }
}
