// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Collections.List.Indexed
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using WelmeLio.Core.Collections.Constant;

    /// <summary>
    /// A list that counts its changes and tells a subclass of each one: after an Add or a Move; before
    /// a Remove (and a RemoveAt), so the item is still there to read; a Reset once a RemoveAt is done.
    /// Each change holds the list's lock, so an enumeration on another thread waits until it is done.
    /// </summary>
    public class SyncableIndexedNotify<T> : IEnumerable<T>
    {
        private readonly List<T> _lstItems = new List<T>();
        private int _intChangeCount;

        public int Count => _lstItems.Count;

        public int ChangeCount => _intChangeCount;

        public T this[int intIndex] => _lstItems[intIndex];

        public int IndexOf(T item)
        {
            return _lstItems.IndexOf(item);
        }

        public void Add(T item)
        {
            Insert(_lstItems.Count, item);
        }

        public void Insert(int intIndex, T item)
        {
            lock (_lstItems)
            {
                _lstItems.Insert(intIndex, item);
                _intChangeCount++;
                OnCollectionChanged(CollectionChangeAction.Add, intIndex);
            }
        }

        /// <summary>
        /// Tells of RemoveAt and Remove while the item is still there and of Reset from intIndex once it
        /// is out.
        /// </summary>
        public void RemoveAt(int intIndex)
        {
            lock (_lstItems)
            {
                OnCollectionChanged(CollectionChangeAction.RemoveAt, intIndex);
                OnCollectionChanged(CollectionChangeAction.Remove, intIndex);
                _lstItems.RemoveAt(intIndex);
                _intChangeCount++;
                OnCollectionChanged(CollectionChangeAction.Reset, intIndex);
            }
        }

        /// <summary>
        /// Removes every item that the predicate picks; gives how many were removed.
        /// </summary>
        public int Remove(Func<T, bool> funcRemove)
        {
            int intRemoved = 0;

            lock (_lstItems)
            {
                for (int intIndex = _lstItems.Count - 1; intIndex >= 0; intIndex--)
                {
                    if (funcRemove(_lstItems[intIndex]))
                    {
                        OnCollectionChanged(CollectionChangeAction.Remove, intIndex);
                        _lstItems.RemoveAt(intIndex);
                        _intChangeCount++;
                        intRemoved++;
                    }
                }
            }

            return intRemoved;
        }

        /// <summary>
        /// Moves the item at intIndex by intOffset places.
        /// </summary>
        public void MoveItem(int intIndex, int intOffset)
        {
            int intTarget = intIndex + intOffset;

            if (intOffset == 0 || intTarget < 0 || intTarget >= _lstItems.Count)
            {
                return;
            }

            lock (_lstItems)
            {
                T item = _lstItems[intIndex];
                _lstItems.RemoveAt(intIndex);
                _lstItems.Insert(intTarget, item);
                _intChangeCount++;
                OnCollectionChanged(CollectionChangeAction.Move, intIndex, intTarget);
            }
        }

        /// <summary>
        /// Sets the change count back to zero; gives the count it had.
        /// </summary>
        public int ChangeCountReset()
        {
            int intResult = _intChangeCount;
            _intChangeCount = 0;
            return intResult;
        }

        /// <summary>
        /// Enumerates a copy, so the list can change meanwhile.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            lock (_lstItems)
            {
                return ((IEnumerable<T>)_lstItems.ToArray()).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected virtual void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
        }

        protected virtual void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
        }
    }
}
