using System;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Interface
{
    /// <summary>
    /// The view-model shown in the rule editor panel; its owner disposes it when it is replaced.
    /// </summary>
    public interface IEditorPanel : IDisposable
    {
    }
}
