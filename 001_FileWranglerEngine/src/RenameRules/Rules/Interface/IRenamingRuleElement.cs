/*
 * Base contract for every node of the rule tree: a parent link and a RefreshExecutable hook.
 */
namespace FileWrangler.Engine.RenameRules.Rules.Interface
{
    public interface IRenamingRuleElement
    {
        #region Properties...
        IRenamingRuleElement Parent { get; }
        #endregion

        #region Methods...
        void RefreshExecutable();
        #endregion
    }
}
