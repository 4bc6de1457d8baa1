// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;

    /// <summary>
    /// The product's licence check.
    /// </summary>
    public interface IAppLicenseService
    {
        ApplicationMode ApplicationMode { get; }

        bool IsFullFunctionality();

        /// <summary>
        /// Looks for a licence now; may throw TokenException.
        /// </summary>
        bool CheckLicensesDirect();
    }
}
