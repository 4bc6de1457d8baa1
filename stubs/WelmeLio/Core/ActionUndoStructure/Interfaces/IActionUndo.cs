// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.ActionUndoStructure.Interfaces
{
    /// <summary>
    /// One recorded action that can be undone and redone.
    /// </summary>
    public interface IActionUndo
    {
        void Undo();

        void Redo();
    }
}
