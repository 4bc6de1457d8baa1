/*
 * Stores tag values by TagID, optionally tied to a TagDescriptorCollection that limits which IDs
 * are allowed and sets each value's type. Adding or reading an unknown ID throws when descriptors
 * are set, and reading an ID with no value returns TagValue.Empty. Pruning of values whose
 * descriptor was removed is lazy: SyncInternalDescriptors compares the descriptors' delete counter
 * with the copy kept here and scans only on a mismatch. Replacing Descriptors forces a prune and
 * reconverts every value.
 */
namespace FileWrangler.Engine.Operation.FileTags
{
    using System;
    using System.Collections.Generic;

    using WelmeLio.Core.Text.Serialisation.Shared;

    public class TagValueCollection
    {
        public TagValueCollection()
        {
        }

        /// <summary>
        /// Shallow copy: the TagValue objects and the descriptor collection are shared. The copied
        /// values still name the source collection as owner, so their conversions use the source's
        /// descriptors.
        /// </summary>
        public TagValueCollection(TagValueCollection tvcCopy)
        {
            _tdcDescriptors = tvcCopy._tdcDescriptors;
            _intDescriptorVersion = tvcCopy._intDescriptorVersion;

            foreach (KeyValuePair<TagID, TagValue> item in tvcCopy._dictValues)
            {
                _dictValues.Add(item.Key, item.Value);
            }
        }

        public TagValueCollection(TagDescriptorCollection tdcDescriptors)
        {
            _tdcDescriptors = tdcDescriptors;
        }

        #region Fields

        private readonly Dictionary<TagID, TagValue> _dictValues = new Dictionary<TagID, TagValue>();

        private TagDescriptorCollection _tdcDescriptors;

        private int _intDescriptorVersion;

        #endregion
        
        #region Properties

        public int Count
        {
            get { return _dictValues.Count; }
        }

        /// <summary>
        /// Never adds. A missing ID returns the shared Empty value, but first throws
        /// ArgumentOutOfRangeException if descriptors are set and do not know the ID.
        /// </summary>
        public TagValue this[TagID tidIndex]
        {
            get
            {
                TagValue tvResult;
                if (!_dictValues.TryGetValue(tidIndex, out tvResult))
                {
                    this.CheckIDInDescriptors(tidIndex);

                    return TagValue.Empty;
                }

                return tvResult;
            }
        }

        public TagDescriptorCollection Descriptors
        {
            get { return _tdcDescriptors; }
            set
            {
                // object.Equals ends in TagDescriptorCollection.Equals, which compares key sets,
                // so a new collection with the same IDs is ignored and the old one kept. Null is
                // accepted and leaves the values untouched. Pruning runs before reconversion so
                // that only values with a descriptor are converted.
                if (!object.Equals(_tdcDescriptors, value))
                {
                    _tdcDescriptors = value;
                    // -1 matches no delete version, so the values are always pruned to the new set.
                    _intDescriptorVersion = -1;

                    this.SyncInternalDescriptors();
                    this.UpdateValueTypes();
                }
            }
        }

        #endregion Properties

        public TagValue Add(TagID tidAdd)
        {
            TagValue result;
            if (!_dictValues.TryGetValue(tidAdd, out result))
            {
                this.CheckIDInDescriptors(tidAdd);

                result = new TagValue(this, tidAdd);

                _dictValues.Add(tidAdd, result);
            }

            return result;
        }

        /// <summary>
        /// The value goes through TagValue's converting setter, so it may be stored converted or as
        /// null.
        /// </summary>
        public TagValue Add(TagID tidAdd, object objValue)
        {
            TagValue tagResult = Add(tidAdd);

            tagResult.Value = objValue;

            return tagResult;
        }

        public TagValue Add(FileDisposition tcCategory, int tId)
        {
            return this.Add(new TagID(tcCategory, tId));
        }

        public TagValue Add<T>(FileDisposition tcCategory, T tId)
        {
            return this.Add(new TagID(tcCategory, (int)Convert.ChangeType(tId, typeof(int))));
        }

        public TagValue Add(FileDisposition tcCategory, int tId, object objValue)
        {
            TagValue tagResult = Add(new TagID(tcCategory, tId));

            tagResult.Value = objValue;

            return tagResult;
        }

        public void Remove(TagID tidRemove)
        {
            _dictValues.Remove(tidRemove);
        }

        public void Remove(FileDisposition tcCategory, int tId)
        {
            _dictValues.Remove(new TagID(tcCategory, tId));
        }

        /// <summary>
        /// Linear scan over the keys, returning true as soon as any value has the given category.
        /// </summary>
        public bool Contains(FileDisposition tcCategory)
        {
            foreach (TagID item in _dictValues.Keys)
            {
                if (item.Category == tcCategory)
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(TagID tidIndex)
        {
            return _dictValues.ContainsKey(tidIndex);
        }

        public IEnumerable<TagID> TagIDs()
        {
            foreach (KeyValuePair<TagID, TagValue> item in _dictValues)
            {
                yield return item.Key;
            }
        }

        /// <summary>
        /// Removes values whose ID tdcCheck lacks, without touching this collection's own
        /// descriptors or counter. Returns true when tdcCheck has an ID that still has no value
        /// here.
        /// </summary>
        public bool SyncExternalDescriptors(TagDescriptorCollection tdcCheck)
        {
            Stack<TagID> stkRemove = new Stack<TagID>();
            foreach (KeyValuePair<TagID, TagValue> item in _dictValues)
            {
                if (!tdcCheck.Contains(item.Key))
                {
                    stkRemove.Push(item.Key);
                }
            }

            while (stkRemove.Count > 0)
            {
                _dictValues.Remove(stkRemove.Pop());
            }

            foreach (TagID item in tdcCheck.TagIDs())
            {
                if (!_dictValues.ContainsKey(item))
                {
                    return true;
                }
            }

            return false;
        }

        public void SyncInternalDescriptors()
        {
            if (_tdcDescriptors == null)
            {
                return;
            }

            // Descriptor removals bump the counter, so a match means nothing has been removed
            // since the last prune here and the scan is skipped.
            if (_tdcDescriptors.DeleteVersion != _intDescriptorVersion)
            {
                Stack<TagID> stkRemove = new Stack<TagID>();
                foreach (KeyValuePair<TagID, TagValue> item in _dictValues)
                {
                    if (!_tdcDescriptors.Contains(item.Key))
                    {
                        stkRemove.Push(item.Key);
                    }
                }

                while (stkRemove.Count > 0)
                {
                    _dictValues.Remove(stkRemove.Pop());
                }

                _intDescriptorVersion = _tdcDescriptors.DeleteVersion;
            }
        }

        private void CheckIDInDescriptors(TagID tidCheck)
        {
            if (_tdcDescriptors == null)
            {
                return;
            }

            if (!_tdcDescriptors.Contains(tidCheck))
            {
                throw new ArgumentOutOfRangeException("The Tag ID does not exist in the tag descriptors.");
            }
        }

        private void UpdateValueTypes()
        {
            if (_tdcDescriptors != null)
            {
                foreach (KeyValuePair<TagID, TagValue> tag in _dictValues)
                {
                    // Self-assignment runs the converting setter again, so each value takes its
                    // new descriptor's type, or null if it cannot.
                    tag.Value.Value = tag.Value.Value;
                }
            }
        }
    }
}
