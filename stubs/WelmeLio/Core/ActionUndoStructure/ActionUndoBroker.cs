// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.ActionUndoStructure
{
    /// <summary>
    /// Holds the undo stack and tells whether an undo or redo is running.
    /// </summary>
    public class ActionUndoBroker
    {
        public ActionUndoBroker()
        {
            UndoStack = new ActionUndoStack(this);
        }

        public ActionUndoStack UndoStack { get; }

        /// <summary>
        /// True while an undo or redo runs, so that what it changes is not recorded again.
        /// </summary>
        public bool UndoRedo { get; internal set; }
    }
}
