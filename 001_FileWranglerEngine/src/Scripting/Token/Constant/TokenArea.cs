/*
 * Flags enum with one bit, Job (8), so All equals Job.
 */
using System;

namespace FileWrangler.Engine.Scripting.Token.Constant
{
    [Flags]
    public enum TokenArea
    {
        Job = 1 << 3,
        All = Job,

    }
}
