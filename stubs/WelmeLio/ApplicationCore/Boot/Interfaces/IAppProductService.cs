// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    using WelmeLio.ApplicationCore.Boot.Services;

    /// <summary>
    /// What the product is and how it starts.
    /// </summary>
    public interface IAppProductService
    {
        StartupType StartupMode { get; }

        string ProductCode { get; }

        string[] AlternativeProductCodes { get; }

        string LicenseRolesRequired { get; }

        string GetAboutText();
    }
}
