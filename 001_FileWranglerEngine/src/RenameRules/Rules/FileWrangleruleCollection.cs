using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules.Interface;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using System;
using System.Linq;

namespace FileWrangler.Engine.RenameRules.Rules
{
    /// <summary>
    /// This is collection of rules
    /// </summary>
    public class FileWrangleruleCollection : SyncableIndexedNotify<FileWranglerule>, IRenamingRuleContainer
    {
        private readonly IRenamingRuleRoot _ruleRoot;

        /// <summary>
        /// Constructor
        /// </summary>
        internal FileWrangleruleCollection(RenamingRules ruleRoot)
        {
            _ruleRoot = ruleRoot;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        internal FileWrangleruleCollection(RenamingRules rsOwner, FileWrangleruleCollection rulesCopy)
        {
            _ruleRoot = rsOwner;

            // Now create a set of copied rules and add
            foreach (FileWranglerule rule in rulesCopy)
            {
                // Rules are added as clones, so the new collection owns its own rules and each
                // clone gets a new ID.
                this.Add((FileWranglerule)rule.Clone());
            }

            // Reset
            this.ChangeCountReset();
        }

        /// <summary>
        /// Find a rule by id
        /// </summary>
        public FileWranglerule FindById(Guid itemId)
        {
            return this.FirstOrDefault(item => item.ID == itemId);
        }

        #region IRenamingRuleElement
        IRenamingRuleElement IRenamingRuleElement.Parent => _ruleRoot;

        void IRenamingRuleElement.RefreshExecutable()
        {
            _ruleRoot.RefreshExecutable();
        }
        #endregion


        #region IRenamingRuleContainer
        /// <summary>
        /// These members hand the work to the base list; elements that are not FileWranglerule give
        /// -1 or are ignored on insert.
        /// </summary>
        int IRenamingRuleContainer.Count => base.Count;
        IRenamingRuleElement IRenamingRuleContainer.this[int index] => base[index];

        int IRenamingRuleContainer.IndexOf(IRenamingRuleElement ruleElement)
        {
            // Get as a filter
            if (ruleElement is FileWranglerule rule)
            {
                return base.IndexOf(rule);
            }

            return -1;
        }

        void IRenamingRuleContainer.Insert(int index, IRenamingRuleElement ruleElement)
        {
            // Get as a filter
            if (ruleElement is FileWranglerule rule)
            {
                base.Insert(index, rule);
            }
        }

        void IRenamingRuleContainer.RemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        void IRenamingRuleContainer.MoveItem(int index, int offset)
        {
            base.MoveItem(index, offset);
        }
        #endregion

        /// <summary>
        /// Call back for item change
        /// </summary>
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, Int32 intIndex)
        {
            // Allow for remove and adds
            switch (changeAction)
            {
                // Can only occur at the end
                case CollectionChangeAction.Add:
                    // Update owner
                    this[intIndex].SetOwner(this);
                    // Need to reset the count
                    this.ResetIndexes(intIndex);
                    break;

                // Can only occur at the end
                case CollectionChangeAction.Remove:
                    // Remove owner
                    this[intIndex].SetOwner(null);
                    break;

                case CollectionChangeAction.Clear:
                    // Remove all owners
                    for (Int32 intStep = 0; intStep < Count; intStep++)
                    {
                        // Remove
                        this[intStep].SetOwner(null);
                    }
                    break;

                case CollectionChangeAction.Load:
                    // Add all owners
                    for (Int32 intStep = 0; intStep < Count; intStep++)
                    {
                        // Set owner
                        this[intStep].SetOwner(this);
                    }
                    break;

                case CollectionChangeAction.Reset:
                    // Need to reset the count
                    this.ResetIndexes(intIndex);
                    break;
            }

            // Call back rule root about change
            _ruleRoot.OnContainerChange(this, changeAction, intIndex);

            // Allow base class to perform its changes
            base.OnCollectionChanged(changeAction, intIndex);
        }

        /// <summary>
        /// Call back after collection change with both indexes
        /// </summary>
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, Int32 intIndex, Int32 intOtherIndex)
        {
            if (changeAction == CollectionChangeAction.Move)
            {
                // Need to reset the count
                this.ResetIndexes(Math.Min(intIndex, intOtherIndex));
            }

            // Call back rule root about change
            _ruleRoot.OnContainerChange(this, changeAction, intIndex, intOtherIndex);

            // Allow base class to perform its changes
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }

        /// <summary>
        /// Reset the changes (of this and all the items)
        /// </summary>
        internal int ResetChanges()
        {
            return this.ChangeCountReset();
        }

        /// <summary>
        /// Reset the indexes from this position onwards
        /// </summary>
        private void ResetIndexes(Int32 intIndex)
        {
            // Walk the rest
            for (; intIndex < Count; intIndex++)
            {
                // Reset
                this[intIndex].ResetIndex();
            }
        }
    }
}
