// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.WEB.Common
{
    using System.Net;

    /// <summary>
    /// URL encoding.
    /// </summary>
    public static class URLHelper
    {
        public static string UrlEncode(string strText)
        {
            return WebUtility.UrlEncode(strText);
        }

        public static string UrlDecode(string strText)
        {
            return WebUtility.UrlDecode(strText);
        }
    }
}
