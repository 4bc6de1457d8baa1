namespace FileWrangler.Tests
{
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// A folder under the temp path, removed when disposed.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fw_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        /// <summary>
        /// Creates empty files (and their folders) under the folder; names use '/'.
        /// </summary>
        public TempFolder With(params string[] names)
        {
            foreach (string name in names)
            {
                string full = Combine(name);
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
                File.WriteAllText(full, name);
            }

            return this;
        }

        public string Combine(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        /// <summary>
        /// The names of the files and folders directly in the folder (or a sub-folder), sorted.
        /// </summary>
        public string[] Names(string sub = "")
        {
            return Directory.EnumerateFileSystemEntries(Combine(sub)).Select(System.IO.Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
