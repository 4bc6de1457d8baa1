/*
 * Keeps an ordered list of property accessors, at most one per name, and exposes it for data
 * binding through IListSource. Add and Insert reuse an existing accessor of the same name: they
 * update its description and move it instead of adding a second one. Every change bumps Version,
 * so consumers can tell that the list changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace FileWrangler.Engine.Operation.Sorting
{
    public class PropertyAccessorCache<T> : IListSource
    {
        private readonly List<PropertyAccessor<T>> _lstProperties = new List<PropertyAccessor<T>>();
        private int _intVersion;

        public int Count { get { return _lstProperties.Count; } }
        public int Version { get { return _intVersion; } }

        public PropertyAccessor<T> this[int intIndex] { get { return _lstProperties[intIndex]; } }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when no accessor has the name, because IndexOf gives
        /// -1.
        /// </summary>
        public PropertyAccessor<T> this[string strName] { get { return _lstProperties[IndexOf(strName)]; } }

        public void Add(string strName, string strDescription)
        {
            int intIndex = IndexOf(strName);

            PropertyAccessor<T> tEntity;
            if (intIndex == -1)
            {
                tEntity = new PropertyAccessor<T>(strName, strDescription);
            }
            else
            {
                tEntity = _lstProperties[intIndex];
                tEntity.Description = strDescription;
                // An existing accessor is moved to the end, so Add can also reorder the list.
                _lstProperties.RemoveAt(intIndex);
            }
            _lstProperties.Add(tEntity);
            _intVersion++;
        }

        public void Insert(int intIndex, string strName, string strDescription)
        {
            int listIndex = IndexOf(strName);

            PropertyAccessor<T> tEntity;
            if (listIndex == -1)
            {
                tEntity = new PropertyAccessor<T>(strName, strDescription);
            }
            else
            {
                tEntity = _lstProperties[listIndex];
                tEntity.Description = strDescription;
                _lstProperties.RemoveAt(listIndex);
            }
            // intIndex applies after the removal. With [A, B, C], Insert(2, "A", ...) first
            // removes A to give [B, C], then inserts at 2 to give [B, C, A].
            _lstProperties.Insert(intIndex, tEntity);
            _intVersion++;
        }

        public void Remove(string strName)
        {
            int intIndex = _lstProperties.FindIndex(ent => string.CompareOrdinal(ent.Name, strName) == 0);
            if (intIndex != -1)
            {
                _lstProperties.RemoveAt(intIndex);
                _intVersion++;
            }
        }

        public void Clear()
        {
            _lstProperties.Clear();
            _intVersion++;
        }

        public int IndexOf(string strName)
        {
            return _lstProperties.FindIndex(ent => string.CompareOrdinal(ent.Name, strName) == 0);
        }

        #region IListSource Members

        public bool ContainsListCollection { get { return false; } }

        public IList GetList()
        {
            // Returns an array copy, so a binding sees a snapshot that later changes to the list
            // do not alter.
            return _lstProperties.ToArray();
        }

        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            for (int index = 0; index < _lstProperties.Count; index++)
            {
                PropertyAccessor<T> tEntity = _lstProperties[index];

                if (index > 0)
                    sb.Append(", ");

                // Descriptions are joined with ", ", and Description falls back to the name when
                // it is empty.
                sb.Append(tEntity.Description);
                
            }

            return sb.ToString();
        }
    }
}
