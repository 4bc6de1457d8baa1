/*
 * Disposable editor-panel contract that exposes a single FileWranglerule through Rule.
 */
using System;
using FileWrangler.Engine.RenameRules.Rules;


namespace FileWrangler.WPFGUI.RenameRulesEditor.Interface
{
    public interface IEditorPanelCleaner : IEditorPanel, IDisposable
    {
        FileWranglerule Rule { get; }
    }
}
