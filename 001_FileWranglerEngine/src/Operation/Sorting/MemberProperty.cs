/*
 * Holds one sort key for MemberComparer: a fixed name and direction plus a property accessor that
 * _Resolve fills in later; the copy constructor shares an accessor that is already resolved.
 */
using FileWrangler.Engine.Operation.Sorting.Constant;

namespace FileWrangler.Engine.Operation.Sorting
{
  public class MemberProperty<T>
  {
    private readonly string _strName;
    private readonly Direction _dirDirection;

    private PropertyAccessor<T> _propertyAccessor;

    internal MemberProperty(string propName, Direction dirDirection)
    {
      _strName = propName;
      _dirDirection = dirDirection;
    }

    internal MemberProperty(MemberProperty<T> pcCopy)
    {
      _strName = pcCopy._strName;
      _propertyAccessor = pcCopy._propertyAccessor;
      _dirDirection = pcCopy._dirDirection;
    }

    #region properties

    public string Name
    {
      get { return _strName; }
    }
    
    public PropertyAccessor<T>  Accessor
    {
      get { return _propertyAccessor; }
    }

    public Direction Direction
    {
      get { return _dirDirection; }
    }

    #endregion

    #region members

    /// <summary>
    /// The random key "*" needs no accessor, and an accessor already set is kept, so repeat calls
    /// don't query the cache; when the cache yields null, IndexOutOfRangeException is thrown here
    /// instead of a failure later in Compare.
    /// </summary>
    internal void _Resolve(PropertyAccessorCache<T> mlSource)
    {
      if (_strName == "*")
        return;

      if (_propertyAccessor == null)
      {
        _propertyAccessor = mlSource[_strName];
      }

      if (_propertyAccessor == null)
      {
        throw new System.IndexOutOfRangeException("Property '" + _strName + "' cannot be resolved.");
      }
    }
    #endregion

  }
}
