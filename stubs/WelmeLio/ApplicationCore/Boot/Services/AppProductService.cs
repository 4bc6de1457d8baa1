// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Services
{
    using WelmeLio.ApplicationCore.Boot.Interfaces;

    /// <summary>
    /// Base of a product's description; the product gives each member.
    /// </summary>
    public abstract class AppProductService : IAppProductService
    {
        public abstract StartupType StartupMode { get; }

        public abstract string ProductCode { get; }

        public abstract string[] AlternativeProductCodes { get; }

        public abstract string LicenseRolesRequired { get; }

        public abstract string GetAboutText();
    }
}
