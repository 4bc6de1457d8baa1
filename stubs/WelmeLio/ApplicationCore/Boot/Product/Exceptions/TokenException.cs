// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Product.Exceptions
{
    using System;

    /// <summary>
    /// A licence token could not be read or is not valid.
    /// </summary>
    public class TokenException : Exception
    {
    }
}
