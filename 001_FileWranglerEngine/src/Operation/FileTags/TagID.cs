/*
 * Key with value equality made of a file category and an integer number. Two instances with the
 * same pair are equal and hash alike, which lets the descriptor and value dictionaries find
 * entries by a newly constructed TagID.
 */
namespace FileWrangler.Engine.Operation.FileTags
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    using WelmeLio.Core.Text.Serialisation.Shared;

    public class TagID
    {
        #region Fields

        private readonly FileDisposition _fdCategory;

        private readonly int _intID;

        #endregion
        public TagID(FileDisposition tcCategory, int intID)
        {
            _fdCategory = tcCategory;
            _intID = intID;
        }

        private TagID()
        {
        }

        #region Properties

        public FileDisposition Category
        {
            get { return _fdCategory; }
        }

        public int ID
        {
            get { return _intID; }
        }

        #endregion Properties

        /// <summary>
        /// Orders by category, then by number. Anything that is not a TagID, including null, gives
        /// -1, so Equals returns false for it.
        /// </summary>
        public int CompareTo(object obj)
        {
            TagID tidOther = obj as TagID;

            if (tidOther != null)
            {
                int intCatCompare = (int)_fdCategory - (int)tidOther.Category;

                if (intCatCompare == 0)
                {
                    intCatCompare = Comparer.Default.Compare(_intID, tidOther.ID);
                }

                return intCatCompare;
            }

            return -1;
        }

        public override bool Equals(object obj)
        {
            return this.CompareTo(obj) == 0;
        }

        public override int GetHashCode()
        {
            return _fdCategory.GetHashCode()
                        ^ _intID.GetHashCode();
        }
    }
}
