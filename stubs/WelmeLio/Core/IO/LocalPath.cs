// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.IO
{
    using System.IO;

    /// <summary>
    /// Local file paths.
    /// </summary>
    public static class LocalPath
    {
        /// <summary>
        /// strPath made absolute, relative to strAnchorDirectory when it is not already.
        /// </summary>
        public static string FullPath(string strAnchorDirectory, string strPath)
        {
            return Path.GetFullPath(Path.Combine(strAnchorDirectory, strPath));
        }
    }
}
