/*
 * Reports whether a file is a Windows Portable Executable. It checks the "MZ" bytes at the start,
 * reads the offset stored at 0x3C, and checks for the "PE\0\0" signature at that offset. It
 * returns null when opening, seeking or reading fails, including for files too short to hold the
 * header.
 */
using System.IO;

namespace FileWrangler.Engine.Helper
{
  public static class FileTypeHelper
  {
    public static bool? IsPortableExecutable(string path)
    {
      try
      {
        using (FileStream fs = File.OpenRead(path))
        using (BinaryReader br = new BinaryReader(fs))
        {
          if (br.ReadUInt16() != 0x5A4D)   // "MZ"
            return false;

          fs.Seek(0x3C, SeekOrigin.Begin);
          int offset = br.ReadInt32();

          fs.Seek(offset, SeekOrigin.Begin);
          return br.ReadUInt32() == 0x00004550; // "PE\0\0"
        }
      }
      catch
      {
        return null; // indeterminate / inaccessible
      }
    }
  }
}
