// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Windows.API.LongPath
{
    /// <summary>
    /// Single file and folder operations.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// The entry at strPath; Exists is false when there is none.
        /// </summary>
        public static FileInfo GetFileInfo(string strPath)
        {
            return new FileInfo(strPath);
        }

        /// <summary>
        /// Moves a file or a folder; fails when the destination exists.
        /// </summary>
        public static void Move(string strSource, string strDestination)
        {
            if (System.IO.Directory.Exists(strSource))
            {
                System.IO.Directory.Move(strSource, strDestination);
            }
            else
            {
                System.IO.File.Move(strSource, strDestination);
            }
        }
    }
}
