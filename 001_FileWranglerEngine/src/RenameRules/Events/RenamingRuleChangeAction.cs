/*
 * Names the kinds of change reported for renaming rules and declares the handler signature that
 * receives them.
 */
using FileWrangler.Engine.RenameRules.Rules.Interface;

namespace FileWrangler.Engine.RenameRules.Events
{
    public enum RenamingRuleChangeAction
    {
        Added,
        Changing,
        Changed,
        Removed,
        Moved,
        BatchComplete,
    }

    /// <summary>
    /// Handlers get the sender plus an args object.
    /// </summary>
    public delegate void RenamingRuleChangeEventDelegate(object sender, RenamingRuleChangeEventArgs args);
}
