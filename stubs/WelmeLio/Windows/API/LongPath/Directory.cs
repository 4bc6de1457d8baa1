// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Windows.API.LongPath
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Folder listing.
    /// </summary>
    public static class Directory
    {
        /// <summary>
        /// The files and folders in strPath, each named strPath + separator + its name.
        /// </summary>
        public static IEnumerable<FileInfo> EnumerateFileSystemEntries(string strPath)
        {
            foreach (string strEntry in System.IO.Directory.EnumerateFileSystemEntries(strPath))
            {
                yield return new FileInfo(strPath + Path.DirectorySeparatorChar + Path.GetFileName(strEntry));
            }
        }
    }
}
