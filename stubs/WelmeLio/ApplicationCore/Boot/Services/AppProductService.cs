// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Services
{
    using WelmeLio.ApplicationCore.Boot.Interfaces;

    /// <summary>
    /// Base of a product's description; the product overrides what differs.
    /// </summary>
    public class AppProductService : IAppProductService
    {
        public virtual StartupType StartupMode => StartupType.Interactive;

        public virtual string ProductCode => string.Empty;

        public virtual string[] AlternativeProductCodes => new string[0];

        public virtual string LicenseRolesRequired => string.Empty;

        public virtual string GetAboutText()
        {
            return string.Empty;
        }
    }
}
