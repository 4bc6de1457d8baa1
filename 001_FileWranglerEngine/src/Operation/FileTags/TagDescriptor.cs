/*
 * Immutable description of one tag kind: its TagID, the TypeCode that TagValue converts values to,
 * and a display text. TagDescriptorCollection keys these by ID and sorts its category lists by the
 * description.
 */
namespace FileWrangler.Engine.Operation.FileTags
{
    using System;

    using WelmeLio.Core.Text.Serialisation.Shared;

    public class TagDescriptor
    {
        #region Fields

        private readonly TagID _tidTagID;

        /// <summary>
        /// TagValue.Value passes this to Convert.ChangeType whenever the owning value collection
        /// has descriptors.
        /// </summary>
        private readonly TypeCode _tcDataType;

        private readonly string _strDescription;
        #endregion
        public TagDescriptor(TagID tidTagID, TypeCode tcDataType, string strDescription)
        {
            _tidTagID = tidTagID;
            _tcDataType = tcDataType;
            _strDescription = strDescription;
        }

        #region Properties
        public TagID ID
        {
            get { return _tidTagID; }
        }

        public TypeCode DataType
        {
            get { return _tcDataType; }
        }

        public string Description
        {
            get { return _strDescription; }
        }
        #endregion
    }
}
