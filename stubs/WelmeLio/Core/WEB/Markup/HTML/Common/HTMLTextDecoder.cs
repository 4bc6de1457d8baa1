// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.WEB.Markup.HTML.Common
{
    using System.Net;

    /// <summary>
    /// Turns HTML entities back into characters.
    /// </summary>
    public class HTMLTextDecoder
    {
        public string Decode(string strText)
        {
            return WebUtility.HtmlDecode(strText);
        }
    }
}
