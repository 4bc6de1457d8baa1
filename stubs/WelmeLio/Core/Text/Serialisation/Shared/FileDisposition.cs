// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Serialisation.Shared
{
    /// <summary>
    /// The main kind of a file's content.
    /// </summary>
    public enum FileDisposition
    {
        None,
        Other,
        Audio,
        Image
    }
}
