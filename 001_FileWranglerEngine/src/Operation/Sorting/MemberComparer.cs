/*
 * Orders objects by a list of named sort keys, each with a direction: Compare tries the keys from
 * front to back and stops at the first one that doesn't tie, and the key named "*" gives a random
 * answer for distinct items. Named keys read values through accessors that Resolve must attach
 * from a PropertyAccessorCache before Compare or ToString runs. Each edit trims the list to
 * SizeLimit, increments Version and raises ComparerChanged; while BeginUpdates holds it, the event
 * waits for EndUpdates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FileWrangler.Engine.Operation.Sorting.Constant;
using WelmeLio.Core.Events;

namespace FileWrangler.Engine.Operation.Sorting
{
  public class MemberComparer<T> : IComparer<T>
  {
    private readonly List<MemberProperty<T>> _lstProperties = new List<MemberProperty<T>>();
    private readonly Random _rndOrder = new Random();

    private readonly HoldState _hsUpdates = new HoldState();

    private event EventHandler _evntComparerChanged;

    /// <summary>
    /// Incremented on every edit, including a Remove of a name that is absent.
    /// </summary>
    private int _intVersion;

    private int _intSizeLimit = 3;

    public MemberComparer()
    { }

    /// <summary>
    /// Entries are copied with their resolved accessors, and so is the size limit; Version,
    /// subscribers and the update hold start fresh.
    /// </summary>
    public MemberComparer(MemberComparer<T> mcCopy)
    {
      for (int i = 0; i < mcCopy._lstProperties.Count; i++)
      {
        _lstProperties.Add(new MemberProperty<T>(mcCopy._lstProperties[i]));
      }

      _intSizeLimit = mcCopy._intSizeLimit;
    }

    #region properties

    public int Count
    {
      get { return _lstProperties.Count; }
    }

    public int Version
    {
      get { return _intVersion; }
    }

    public int SizeLimit
    {
      get
      {
        return _intSizeLimit;
      }

      set
      {
        // Clamped to 1..10, so 0 becomes 1 and 12 becomes 10; lowering the limit drops keys from
        // the end of the list.
        value = Math.Max(1, value);
        value = Math.Min(10, value);

        if (!Equals(_intSizeLimit, value))
        {
          _intSizeLimit = value;

          Trim();

          _intVersion++;

          OnComparerChanged();
        }
      }
    }

    public MemberProperty<T> this[int intIndex]
    {
      get { return _lstProperties[intIndex]; }
    }

    #endregion

    #region events

    public event EventHandler ComparerChanged
    {
      add { _evntComparerChanged += value; }
      remove { _evntComparerChanged -= value; }
    }

    protected internal void OnComparerChanged()
    {
      if (_hsUpdates.EventTest() && _evntComparerChanged != null)
        _evntComparerChanged(this, EventArgs.Empty);
    }

    #endregion

    #region members

    public void BeginUpdates()
    {
      _hsUpdates.Hold();
    }

    public void EndUpdates()
    {
      // The event is raised directly once Release returns true, whether or not anything changed
      // while held.
      if (_hsUpdates.Release())
      {
        if (_evntComparerChanged != null)
          _evntComparerChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Moves the key to the front and flips its direction: an existing Descending key becomes
    /// Ascending, an Ascending one becomes Descending, and a new key starts Ascending because
    /// RemoveExisting reports Descending for it. With limit 3 and keys [A, B, C], pushing D gives
    /// [D, A, B].
    /// </summary>
    public void PushTop(string propName)
    {
      Direction dirDirection = RemoveExisting(propName) == Direction.Descending
        ? Direction.Ascending
        : Direction.Descending;

      _lstProperties.Insert(0, new MemberProperty<T>(propName, dirDirection));

      Trim();

      _intVersion++;

      OnComparerChanged();
    }

    /// <summary>
    /// A name already present is replaced, matched ordinally and case-sensitively, so each name
    /// appears at most once.
    /// </summary>
    public void Add(string propName, Direction dirDirection)
    {
      RemoveExisting(propName);

      _lstProperties.Add(new MemberProperty<T>(propName, dirDirection));

      Trim();

      _intVersion++;

      OnComparerChanged();
    }

    public void Insert(int intIndex, string propName, Direction dirDirection)
    {
      // intIndex applies to the list after any existing entry has been removed; List.Insert throws
      // when it exceeds that count.
      RemoveExisting(propName);

      _lstProperties.Insert(intIndex, new MemberProperty<T>(propName, dirDirection));

      Trim();

      _intVersion++;

      OnComparerChanged();
    }

    public void Remove(string propName)
    {
      RemoveExisting(propName);

      _intVersion++;

      OnComparerChanged();
    }

    public void Clear()
    {
      _lstProperties.Clear();

      _intVersion++;

      OnComparerChanged();
    }

    public void Resolve(PropertyAccessorCache<T> mlSource)
    {
      for (int i = 0; i < _lstProperties.Count; i++)
      {
        _lstProperties[i]._Resolve(mlSource);
      }
    }

    public int Compare(T x, T y)
    {
      int intResult = 0;

      for (int i = 0; intResult == 0 && i < _lstProperties.Count; i++)
      {
        MemberProperty<T> cmpEntry = _lstProperties[i];

        if (cmpEntry.Name == "*")
        {
          // Next(-1, 2) returns -1, 0 or 1, so a random key yields "less", "tie" or "greater".
          intResult = Equals(x, y) ? 0 : _rndOrder.Next(-1, 2);
        }
        else
        {
          // Accessor is null for an unresolved key, so this throws NullReferenceException unless
          // Resolve ran first; values of types that can't compare make Comparer.Default throw
          // ArgumentException.
          IComparable aVal = cmpEntry.Accessor.GetValue(x);
          IComparable bVal = cmpEntry.Accessor.GetValue(y);

          // Values come from the accessor as IComparable; a null value (a folder's size) sorts
          // before any other.
          intResult = System.Collections.Comparer.Default.Compare(aVal, bVal);
        }

        if (cmpEntry.Direction == Direction.Descending)
          intResult *= -1;
      }

      return intResult;
    }

    public override string ToString()
    {
      StringBuilder sbResult = new StringBuilder();

      for (int i = 0; i < _lstProperties.Count; i++)
      {
        MemberProperty<T> cmpEntry = _lstProperties[i];

        if (i > 0)
          sbResult.Append(", ");

        if (cmpEntry.Name == "*")
        {
          sbResult.Append("Random");
        }
        else
        {
          sbResult.Append(cmpEntry.Accessor.Description);
        }
      }

      return sbResult.ToString();
    }

    /// <summary>
    /// Returns the removed entry's direction, or Descending when the name is absent.
    /// </summary>
    private Direction RemoveExisting(string propName)
    {
      Direction retVal = Direction.Descending;

      int intIndex = _lstProperties.FindIndex(
        ent => string.Compare(ent.Name, propName, StringComparison.Ordinal) == 0);

      if (intIndex != -1)
      {
        retVal = _lstProperties[intIndex].Direction;

        _lstProperties.RemoveAt(intIndex);
      }

      return retVal;
    }

    private void Trim()
    {
      if (_intSizeLimit > 0)
      {
        while (_lstProperties.Count > _intSizeLimit)
          _lstProperties.RemoveAt(_lstProperties.Count - 1);
      }
    }

    #endregion
  }
}
