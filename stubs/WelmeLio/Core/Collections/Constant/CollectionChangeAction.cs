// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Collections.Constant
{
    /// <summary>
    /// What changed in a collection.
    /// </summary>
    public enum CollectionChangeAction
    {
        Add,
        Remove,
        RemoveAt,
        Clear,
        Copy,
        Move,
        Load,
        Reset
    }
}
