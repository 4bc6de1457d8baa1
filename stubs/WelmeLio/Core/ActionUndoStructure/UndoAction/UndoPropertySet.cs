// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.ActionUndoStructure.UndoAction
{
    using System.Reflection;
    using WelmeLio.Core.ActionUndoStructure.Interfaces;

    /// <summary>
    /// A property change: undo sets the old value back, redo the value it had before the undo.
    /// </summary>
    public class UndoPropertySet : IActionUndo
    {
        private readonly object _objTarget;
        private readonly PropertyInfo _piProperty;
        private object _objValue;

        public UndoPropertySet(object objTarget, string strPropertyName, object objOldValue)
        {
            _objTarget = objTarget;
            _piProperty = objTarget.GetType().GetProperty(strPropertyName);
            _objValue = objOldValue;
        }

        public void Undo()
        {
            Swap();
        }

        public void Redo()
        {
            Swap();
        }

        private void Swap()
        {
            object objCurrent = _piProperty.GetValue(_objTarget);
            _piProperty.SetValue(_objTarget, _objValue);
            _objValue = objCurrent;
        }
    }
}
