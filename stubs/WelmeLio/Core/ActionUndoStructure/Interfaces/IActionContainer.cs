// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.ActionUndoStructure.Interfaces
{
    /// <summary>
    /// Where recorded actions go.
    /// </summary>
    public interface IActionContainer
    {
        void Push(IActionUndo action);
    }
}
