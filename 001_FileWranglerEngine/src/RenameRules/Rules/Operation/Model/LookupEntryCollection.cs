/*
 * List of lookup entries built on SyncableIndexedNotify.
 */
using WelmeLio.Core.Collections.List.Indexed;

namespace FileWrangler.Engine.RenameRules.Rules.Operation.Model
{
    public class LookupEntryCollection : SyncableIndexedNotify<LookupEntry>
    {
        public LookupEntryCollection()
            : base()
        { }

        /// <summary>
        /// Copies each entry into a new LookupEntry, so edits to the copy leave the source
        /// untouched; ChangeCountReset runs only after all the adds.
        /// </summary>
        public LookupEntryCollection(LookupEntryCollection rowsCopy)
            : base()
        {
            foreach (LookupEntry leCopy in rowsCopy)
                Add(new LookupEntry(leCopy));

            base.ChangeCountReset();
        }
    }
}
