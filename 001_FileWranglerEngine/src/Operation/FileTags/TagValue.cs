/*
 * Holds one tag's value inside a TagValueCollection, which creates it and whose descriptors decide
 * the value's type. Assigning Value converts the input to the descriptor's TypeCode. The shared
 * Empty instance has no owner and refuses assignment, so lookups that miss can return it without
 * allocating.
 */
namespace FileWrangler.Engine.Operation.FileTags
{
    using System;
    using System.Collections;

    using WelmeLio.Core.Text.Serialisation.Shared;

    public class TagValue : IComparable<TagValue>
    {
        #region Static fields

        public static readonly TagValue Empty
            = new TagValue(null, new TagID(FileDisposition.None, -1));

        #endregion

        #region Fields

        private readonly TagValueCollection _tvcOwner;

        private readonly TagID _tidTagID;

        private object _objValue;
        #endregion
        internal TagValue(TagValueCollection tvcOwner, TagID tidTagId)
        {
            _tvcOwner = tvcOwner;
            _tidTagID = tidTagId;
        }

        #region Properties

        public TagID ID
        {
            get { return _tidTagID; }
        }

        public object Value
        {
            get { return _objValue; }
            set
            {
                if (_tvcOwner == null)
                {
                    throw new System.Data.ReadOnlyException("Empty TagValue cannot be assigned a value.");
                }

                // With descriptors, the value is converted to the descriptor's type; for example,
                // "12" for an Int32 tag is stored as 12. A failed conversion, including an ID
                // missing from the descriptors, stores null instead of throwing. Null, or a
                // collection without descriptors, stores the input unchanged.
                if (value != null
                        && this.HaveDescriptors())
                {
                    try
                    {
                        _objValue = Convert.ChangeType(value, _tvcOwner.Descriptors[_tidTagID].DataType);
                    }
                    catch (Exception)
                    {
                        _objValue = null;
                    }
                }
                else
                {
                    _objValue = value;
                }
            }
        }

        public TagDescriptor Descriptor
        {
            get
            {
                if (this.HaveDescriptors())
                {
                    return _tvcOwner.Descriptors[_tidTagID];
                }

                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sorts by ID first, then by value through Comparer.Default, which puts null first and
        /// throws ArgumentException for values that are not IComparable.
        /// </summary>
        public int CompareTo(TagValue other)
        {
            int intCompare = _tidTagID.CompareTo(other.ID);

            if (intCompare == 0)
            {
                intCompare = Comparer.Default.Compare(_objValue, other.Value);
            }

            return intCompare;
        }

        private bool HaveDescriptors()
        {
            if (_tvcOwner == null)
            {
                return false;
            }

            if (_tvcOwner.Descriptors == null)
            {
                return false;
            }

            return true;
        }

        #endregion Methods
    }
}
