// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Local
{
    using System;
    using System.IO;
    using System.Reflection;
    using WelmeLio.ApplicationCore.Boot.Interfaces;

    /// <summary>
    /// The environment of a program run from the local disk.
    /// </summary>
    public class AppEnvironmentLocalService : IAppEnvironmentService
    {
        public string ProductName => Assembly.GetEntryAssembly()?.GetName().Name ?? "Application";

        public string ExeDirectory => AppContext.BaseDirectory;

        public string ExeName => Path.GetFileNameWithoutExtension(Environment.ProcessPath ?? ProductName);

        public string UserDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), ProductName);
    }
}
