// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants
{
    /// <summary>
    /// What a licence allows.
    /// </summary>
    public enum ApplicationMode
    {
        Unregistered,
        Registered,
        Premium,
        PremiumPlus
    }
}
