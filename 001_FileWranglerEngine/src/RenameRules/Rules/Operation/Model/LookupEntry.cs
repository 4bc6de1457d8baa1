/*
 * One key/value pair of a lookup list; both properties are set through SetAndNotify under their
 * own names.
 */
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Rules.Interface;
using WelmeLio.Core.Common;

namespace FileWrangler.Engine.RenameRules.Rules.Operation.Model
{
    public class LookupEntry : NotificationObject
    {
        private string _key;
        private string _value;

        /// <summary>
        /// Starts with empty strings rather than null.
        /// </summary>
        public LookupEntry()
        {
            _key = string.Empty;
            _value = string.Empty;
        }

        /// <summary>
        /// Stores the arguments as given; null is not replaced.
        /// </summary>
        public LookupEntry(string key, string value)
        {
            _key = key;
            _value = value;
        }

        /// <summary>
        /// Used by LookupEntryCollection's copy constructor to give the copy its own entry objects.
        /// </summary>
        internal LookupEntry(LookupEntry ruleCopy)
        {
            _key = ruleCopy.Key;
            _value = ruleCopy.Value;
        }

        public string Key
        {
            get { return _key; }
            set
            {
                this.SetAndNotify(ref _key, value, "Key");
            }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                this.SetAndNotify(ref _value, value, "Value");
            }
        }
    }
}
