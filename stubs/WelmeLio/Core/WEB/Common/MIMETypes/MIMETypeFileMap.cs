// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.WEB.Common.MIMETypes
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using WelmeLio.Core.Text.Serialisation.Shared;

    /// <summary>
    /// Maps a file name's extension to the main kind of its content.
    /// </summary>
    public class MIMETypeFileMap
    {
        private static readonly Dictionary<string, FileDisposition> _dictTypes = new Dictionary<string, FileDisposition>(StringComparer.OrdinalIgnoreCase)
        {
            { ".mp3", FileDisposition.Audio }, { ".wav", FileDisposition.Audio }, { ".flac", FileDisposition.Audio },
            { ".ogg", FileDisposition.Audio }, { ".m4a", FileDisposition.Audio }, { ".wma", FileDisposition.Audio },
            { ".jpg", FileDisposition.Image }, { ".jpeg", FileDisposition.Image }, { ".png", FileDisposition.Image },
            { ".gif", FileDisposition.Image }, { ".bmp", FileDisposition.Image }, { ".tif", FileDisposition.Image },
            { ".tiff", FileDisposition.Image }, { ".webp", FileDisposition.Image }
        };

        public MIMEType FromFileName(string strFileName)
        {
            FileDisposition fdType;

            if (!_dictTypes.TryGetValue(Path.GetExtension(strFileName ?? string.Empty), out fdType))
            {
                fdType = FileDisposition.Other;
            }

            return new MIMEType(fdType);
        }
    }
}
