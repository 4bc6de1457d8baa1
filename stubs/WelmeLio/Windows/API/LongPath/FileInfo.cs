// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Windows.API.LongPath
{
    using System;
    using System.IO;

    /// <summary>
    /// A file or folder entry, named by the path it was found under.
    /// </summary>
    public class FileInfo
    {
        private readonly FileSystemInfo _fsiEntry;

        internal FileInfo(string strFileName)
        {
            FileName = strFileName;
            _fsiEntry = System.IO.Directory.Exists(strFileName) ? new DirectoryInfo(strFileName) : new System.IO.FileInfo(strFileName);
        }

        public string FileName { get; }

        public bool Exists => _fsiEntry.Exists;

        public long Size => _fsiEntry is System.IO.FileInfo fiFile && fiFile.Exists ? fiFile.Length : 0;

        public DateTime CreationTime => _fsiEntry.CreationTime;

        public DateTime LastAccessTime => _fsiEntry.LastAccessTime;

        public DateTime LastWriteTime => _fsiEntry.LastWriteTime;

        public bool IsDirectory()
        {
            return _fsiEntry is DirectoryInfo;
        }
    }
}
