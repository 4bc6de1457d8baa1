/*
 * Flags enum with one bit, Cell (4), plus a root name constant.
 */
using System;

namespace FileWrangler.Engine.Scripting.Token.Constant
{
    [Flags]
    public enum TokenAreaClean
    {
        Cell = 1 << 2,
        All = TokenAreaClean.Cell,

    }

    public static class TokenNameClean
    {
        public const string RootSystem = "System";
    }
}
