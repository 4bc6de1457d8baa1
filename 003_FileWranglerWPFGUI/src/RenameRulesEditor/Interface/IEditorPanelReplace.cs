/*
 * Contract for a panel whose ShowReplace flag can be both read and set.
 */
namespace FileWrangler.WPFGUI.RenameRulesEditor.Interface
{
    public interface IEditorPanelReplace
    {
        bool ShowReplace { get; set; }        
    }
}
