/*
 * Names which area is active: none, the grid or the rule-set editor.
 */
namespace FileWrangler.WPFGUI.Messages.Constant
{
    public enum ActivationArea
    {
        None,
        Grid,

        RuleSetEditor
    }
}
