// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.WEB.Common.MIMETypes
{
    using WelmeLio.Core.Text.Serialisation.Shared;

    /// <summary>
    /// The type of a file's content.
    /// </summary>
    public class MIMEType
    {
        internal MIMEType(FileDisposition fdMainType)
        {
            MainType = fdMainType;
        }

        public FileDisposition MainType { get; }
    }
}
