/*
 * Disposable editor-panel contract that exposes an array of FileWranglerule values.
 */
using System;
using FileWrangler.Engine.RenameRules.Rules;


namespace FileWrangler.WPFGUI.RenameRulesEditor.Interface
{
    public interface IEditorPanelCleanerMulti : IEditorPanel, IDisposable
    {
        FileWranglerule[] Rules { get; }
    }
}
