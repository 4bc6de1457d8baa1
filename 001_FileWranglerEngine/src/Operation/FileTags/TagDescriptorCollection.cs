/*
 * Holds the tag descriptors, keyed by TagID, that a TagValueCollection checks IDs against and uses
 * to type its values. Descriptors can be added one by one or as the fixed audio and image sets.
 * They can also be listed per category, split into per-category collections, or matched to another
 * collection with SyncFrom. Every removal path bumps a delete counter, which value collections
 * compare with their own stored copy to know when to prune values whose descriptor is gone.
 * Equality and hashing look only at the set of keys, not at the descriptors' types or
 * descriptions.
 */
namespace FileWrangler.Engine.Operation.FileTags
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using WelmeLio.Core.Architecture.Interface;
    using WelmeLio.Core.Text.Serialisation.Shared;

    public class TagDescriptorCollection
    {
        #region Fields

        /// <summary>
        /// TagID overrides Equals and GetHashCode, so a freshly built TagID with the same category
        /// and number finds an existing entry.
        /// </summary>
        private readonly Dictionary<TagID, TagDescriptor> _dictDescriptors = new Dictionary<TagID, TagDescriptor>();

        /// <summary>
        /// Only grows, and only on removals. Additions leave it alone because a new descriptor
        /// cannot leave a stored value without a descriptor.
        /// </summary>
        private int _intDeleteVersion;
        #endregion

        #region Properties

        public int Count
        {
            get { return _dictDescriptors.Count; }
        }

        public TagDescriptor this[TagID tidIndex]
        {
            // Throws KeyNotFoundException for an unknown ID, so check Contains first when the ID
            // may be absent.
            get { return _dictDescriptors[tidIndex]; }
        }

        internal int DeleteVersion
        {
            get { return _intDeleteVersion; }
        }

        #endregion 

        /// <summary>
        /// A descriptor whose ID is already present is dropped silently and the stored one is kept.
        /// </summary>
        public void Add(TagDescriptor tdAdd)
        {
            if (!_dictDescriptors.ContainsKey(tdAdd.ID))
            {
                _dictDescriptors.Add(tdAdd.ID, tdAdd);
            }
        }

        /// <summary>
        /// When the ID is taken, returns the stored descriptor and ignores the data type and
        /// description passed in, so callers always get the instance actually held.
        /// </summary>
        public TagDescriptor Add(TagID tidAdd, TypeCode tcDataType, string strDescription)
        {
            TagDescriptor tdNewTag;

            if (!_dictDescriptors.TryGetValue(tidAdd, out tdNewTag))
            {
                tdNewTag = new TagDescriptor(tidAdd, tcDataType, strDescription);

                _dictDescriptors.Add(tidAdd, tdNewTag);
            }

            return tdNewTag;
        }

        /// <summary>
        /// tId goes through Convert.ChangeType to int, which accepts enum values such as
        /// AudioTag.Track, so the enum and its underlying number give the same key. A T that cannot
        /// become an int throws.
        /// </summary>
        public TagDescriptor Add<T>(FileDisposition tcCategory, T tId, TypeCode tcDataType, string strDescription)
        {
            return this.Add(new TagID(tcCategory, (int)Convert.ChangeType(tId, typeof(int))), tcDataType, strDescription);
        }

        /// <summary>
        /// The counter rises even when the ID was not present; at most this makes value collections
        /// run one more prune pass that finds nothing.
        /// </summary>
        public void Remove(TagID tidAdd)
        {
            _dictDescriptors.Remove(tidAdd);

            _intDeleteVersion++;
        }

        public void Remove<T>(FileDisposition tcCategory, T tId)
        {
            _dictDescriptors.Remove(new TagID(tcCategory, (int)Convert.ChangeType(tId, typeof(int))));

            _intDeleteVersion++;
        }

        public bool Contains(TagID tidIndex)
        {
            return _dictDescriptors.ContainsKey(tidIndex);
        }

        public IEnumerable<TagID> TagIDs()
        {
            foreach (KeyValuePair<TagID, TagDescriptor> item in _dictDescriptors)
            {
                yield return item.Key;
            }
        }

        public IEnumerable<TagDescriptor> Descriptors()
        {
            foreach (KeyValuePair<TagID, TagDescriptor> item in _dictDescriptors)
            {
                yield return item.Value;
            }
        }

        /// <summary>
        /// Compares key sets only: the same count, and each key found on both sides. Data types and
        /// descriptions are not compared, so collections with matching IDs but different types
        /// count as equal. This also decides when TagValueCollection.Descriptors accepts a new
        /// collection.
        /// </summary>
        public bool Equals(TagDescriptorCollection tdcSource)
        {
            if (_dictDescriptors.Count != tdcSource._dictDescriptors.Count)
            {
                return false;
            }

            foreach (KeyValuePair<TagID, TagDescriptor> item in tdcSource._dictDescriptors)
            {
                if (!_dictDescriptors.ContainsKey(item.Key))
                {
                    return false;
                }
            }

            foreach (KeyValuePair<TagID, TagDescriptor> item in _dictDescriptors)
            {
                if (!tdcSource._dictDescriptors.ContainsKey(item.Key))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is TagDescriptorCollection tdcSource && this.Equals(tdcSource);
        }

        /// <summary>
        /// XOR of the key hashes does not depend on dictionary order, so equal key sets give equal
        /// hashes, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int intResult = 0;

            foreach (KeyValuePair<TagID, TagDescriptor> item in _dictDescriptors)
            {
                intResult = intResult ^ item.Key.GetHashCode();
            }

            return intResult;
        }

        /// <summary>
        /// Add skips IDs already present, so calling this twice, or after adding some of these IDs
        /// by hand, keeps the existing descriptors.
        /// </summary>
        public void AddStandardAudioTags()
        {
            this.Add(FileDisposition.Audio, AudioTag.Title, TypeCode.String, "Title");
            this.Add(FileDisposition.Audio, AudioTag.Artist, TypeCode.String, "Artist");
            this.Add(FileDisposition.Audio, AudioTag.Album, TypeCode.String, "Album");
            this.Add(FileDisposition.Audio, AudioTag.Track, TypeCode.Int32, "Track");
            this.Add(FileDisposition.Audio, AudioTag.TrackCount, TypeCode.Int32, "Track Count");
            this.Add(FileDisposition.Audio, AudioTag.Year, TypeCode.String, "Year");
            this.Add(FileDisposition.Audio, AudioTag.Genre, TypeCode.String, "Genre");
            this.Add(FileDisposition.Audio, AudioTag.Comment, TypeCode.String, "Comment");
            this.Add(FileDisposition.Audio, AudioTag.BitRate, TypeCode.String, "Bit Rate");
            this.Add(FileDisposition.Audio, AudioTag.Length, TypeCode.String, "Length");
        }

        public void AddStandardImageTags()
        {
            this.Add(FileDisposition.Image, ImageTag.DateTaken, TypeCode.DateTime, "Date Taken");
            this.Add(FileDisposition.Image, ImageTag.Width, TypeCode.Int32, "Width");
            this.Add(FileDisposition.Image, ImageTag.Height, TypeCode.Int32, "Height");
            this.Add(FileDisposition.Image, ImageTag.Orientation, TypeCode.String, "Orientation");
            this.Add(FileDisposition.Image, ImageTag.ResolutionUnit, TypeCode.String, "Resolution Unit");
            this.Add(FileDisposition.Image, ImageTag.Artist, TypeCode.String, "Artist");
            this.Add(FileDisposition.Image, ImageTag.Description, TypeCode.String, "Description");
            this.Add(FileDisposition.Image, ImageTag.Comment, TypeCode.String, "Comment");
            this.Add(FileDisposition.Image, ImageTag.CameraMake, TypeCode.String, "Camera Make");
            this.Add(FileDisposition.Image, ImageTag.CameraModel, TypeCode.String, "Camera Model");
            this.Add(FileDisposition.Image, ImageTag.FStop, TypeCode.String, "F-Stop");
            this.Add(FileDisposition.Image, ImageTag.ExposureTime, TypeCode.String, "ExposureTime");
            this.Add(FileDisposition.Image, ImageTag.IsoSpeed, TypeCode.String, "ISO Speed");
            this.Add(FileDisposition.Image, ImageTag.ExposureBias, TypeCode.String, "Exposure Bias");
            this.Add(FileDisposition.Image, ImageTag.SubjectDistance, TypeCode.String, "Subject Distance");
            this.Add(FileDisposition.Image, ImageTag.FocalLength, TypeCode.Double, "Focal Length");
            this.Add(FileDisposition.Image, ImageTag.MaxAperture, TypeCode.String, "Max Aperture");
            this.Add(FileDisposition.Image, ImageTag.MeterMode, TypeCode.String, "Meter Mode");
            this.Add(FileDisposition.Image, ImageTag.LightSource, TypeCode.String, "Light Source");
            this.Add(FileDisposition.Image, ImageTag.FlashMode, TypeCode.String, "Flash Mode");
        }

        /// <summary>
        /// Returns a new list sorted by ordinal comparison of descriptions. For example, "Exposure
        /// Bias" comes before "ExposureTime" because a space sorts before 'T', and "F-Stop" comes
        /// before "Flash Mode" because '-' sorts before 'l'.
        /// </summary>
        public List<TagDescriptor> GetCategoryIDs(FileDisposition tcSelect)
        {
            List<TagDescriptor> lstResult = new List<TagDescriptor>();

            foreach (TagDescriptor item in _dictDescriptors.Values)
            {
                if (item.ID.Category == tcSelect)
                {
                    lstResult.Add(item);
                }
            }

            lstResult.Sort((TagDescriptor left, TagDescriptor right) => { return string.CompareOrdinal(left.Description, right.Description); });

            return lstResult;
        }

        /// <summary>
        /// The per-category collections share this collection's descriptor instances, but each
        /// keeps its own dictionary and a delete counter starting at zero, so later adds or
        /// removals here do not reach them.
        /// </summary>
        public Dictionary<FileDisposition, TagDescriptorCollection> GetCategorisedIDs()
        {
            Dictionary<FileDisposition, TagDescriptorCollection> dictResult = new Dictionary<FileDisposition, TagDescriptorCollection>();

            TagDescriptorCollection tdcCategory;

            foreach (TagDescriptor item in _dictDescriptors.Values)
            {
                if (!dictResult.TryGetValue(item.ID.Category, out tdcCategory))
                {
                    tdcCategory = new TagDescriptorCollection();

                    dictResult.Add(item.ID.Category, tdcCategory);
                }

                tdcCategory.Add(item);
            }

            return dictResult;
        }

        /// <summary>
        /// Makes this key set match the source. Missing entries are added, sharing the source's
        /// descriptor instances, and then entries absent from the source are removed. Entries
        /// already present are kept even if the source's descriptor differs. Example: this {A, B}
        /// and source {B, C} give C added (intAdded 1) and A removed (intRemoved 1), leaving {B, C}
        /// and returning true.
        /// </summary>
        public bool SyncFrom(TagDescriptorCollection tdcSource, out int intAdded, out int intRemoved)
        {
            intAdded = 0;

            foreach (KeyValuePair<TagID, TagDescriptor> item in tdcSource._dictDescriptors)
            {
                if (!_dictDescriptors.ContainsKey(item.Key))
                {
                    _dictDescriptors.Add(item.Key, item.Value);
                    intAdded++;
                }
            }

            // Keys are gathered first and removed afterwards because removing from a Dictionary
            // while enumerating it throws InvalidOperationException.
            Stack<TagID> stkRemove = new Stack<TagID>();
            intRemoved = 0;

            foreach (KeyValuePair<TagID, TagDescriptor> item in _dictDescriptors)
            {
                if (!tdcSource._dictDescriptors.ContainsKey(item.Key))
                {
                    stkRemove.Push(item.Key);
                    intRemoved++;
                }
            }

            if (intRemoved > 0)
            {
                while (stkRemove.Count > 0)
                {
                    _dictDescriptors.Remove(stkRemove.Pop());
                }

                // Bumped once per sync that removed anything, however many keys went, so each
                // value collection prunes once.
                _intDeleteVersion++;
            }

            return intAdded > 0 || intRemoved > 0;
        }
    }
}
