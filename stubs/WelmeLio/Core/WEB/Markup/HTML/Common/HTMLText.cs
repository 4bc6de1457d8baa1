// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.WEB.Markup.HTML.Common
{
    using System.Net;

    /// <summary>
    /// HTML entity encoding.
    /// </summary>
    public static class HTMLText
    {
        public static string HtmlEncode(string strText)
        {
            return WebUtility.HtmlEncode(strText);
        }

        public static string HtmlDecode(string strText)
        {
            return WebUtility.HtmlDecode(strText);
        }
    }
}
