// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Services
{
    using WelmeLio.ApplicationCore.Boot.Interfaces;

    /// <summary>
    /// The running application and its services; the framework provides the licence service.
    /// </summary>
    public class ApplicationInstance
    {
        private ApplicationInstance()
        {
            Services.RegisterService<IAppLicenseService, AppLicenseService>(true);
        }

        public static ApplicationInstance Current { get; } = new ApplicationInstance();

        public ServiceCollection Services { get; } = new ServiceCollection();
    }
}
