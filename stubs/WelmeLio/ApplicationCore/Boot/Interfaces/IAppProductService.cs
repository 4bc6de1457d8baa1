// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>
    /// What the product is and how it starts; FileWrangler only registers and removes it.
    /// </summary>
    public interface IAppProductService
    {
    }
}
