/*
 * Describes a rule element that holds an ordered, indexed list of child elements, which callers
 * can read, insert into, remove from, search and reorder.
 */
using WelmeLio.Core.Collections.Constant;

namespace FileWrangler.Engine.RenameRules.Rules.Interface
{
    public interface IRenamingRuleContainer : IRenamingRuleElement
    {
        #region Properties...

        int Count { get; }
        IRenamingRuleElement this[int index] { get; }
        #endregion

        #region Methods...
        void RemoveAt(int index);

        void Insert(int index, IRenamingRuleElement ruleElement);

        int IndexOf(IRenamingRuleElement ruleElement);

        /// <summary>
        /// Takes a starting index and an offset, not two indices.
        /// </summary>
        void MoveItem(int index, int offset);
        #endregion
    }
}
