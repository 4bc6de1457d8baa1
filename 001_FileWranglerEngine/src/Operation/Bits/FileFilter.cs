/*
 * Keeps a sorted, case-insensitive, duplicate-free list of wildcard patterns for matching file
 * names, plus a cached text form joined with '|'. Entries arrive as '|'-separated expressions:
 * name patterns get a directory separator prefixed, and extensions become "*.ext". FilterChanged
 * fires only when an entry is added, or when SetFilter replaces a non-empty list. An empty or null
 * list matches every name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WelmeLio.Core.Text.Extensions;

namespace FileWrangler.Engine.Operation.Bits
{
  //========================================================
  public class FileFilter
  //========================================================
  {
    //--------------------------------------------------------
    public FileFilter()
    //--------------------------------------------------------
    {
    }

    #region Properties and Indexers (2) 

    public int Count
    {
      get 
      {
        if (_lstFilters == null)
          return 0;

        return _lstFilters.Count; 
      }
    }

    /// <summary>
    /// Reading the property builds the cached text on demand; writing it replaces every entry
    /// through SetFilter. Setting back the text that was read re-adds every entry as a name
    /// pattern, including entries that were added as extensions.
    /// </summary>
    public string Filter
    {
      get 
      {
        // The cache is null after a clear or after an add that inserted at least one entry. For
        // example, entries "\a*.txt" and "*.jpg" give the text "*.jpg|a*.txt".
        if (_strFileFilter == null)
          _strFileFilter = Filter_ToString();

        return _strFileFilter; 
      }
      set 
      { 
        SetFilter(value); 
      }
    }

    #endregion Properties and Indexers 

    #region Events and Triggers (1) 

    private event EventHandler EvntFilterChanged;

    /// <summary>
    /// The public event wraps the private field, so only this class can raise it, through
    /// OnFilterChanged.
    /// </summary>
    public event EventHandler FilterChanged
    {
      add 
      { 
        EvntFilterChanged += value; 
      }
      remove 
      { 
        EvntFilterChanged -= value; 
      }
    }

    internal protected void OnFilterChanged()
    {
      if (EvntFilterChanged != null)
        EvntFilterChanged(this, EventArgs.Empty);
    }

    #endregion Events and Triggers 

    #region Members (6) 

    // Public Methods (6) 

    public void SetFilter(string strExpression)
    {
      // bUpdated records whether there was anything to clear. For example, with "*.txt" set,
      // SetFilter("") adds nothing but still raises the event, whereas SetFilter("") on an empty
      // filter raises nothing.
      bool bUpdated = HaveFilter();
      
      ClearFilter();

      if (Filter_Add(strExpression, DecorateFilename) > 0 || bUpdated)
        OnFilterChanged();
    }

    /// <summary>
    /// The new entries are merged into the existing list; entries already present are ignored
    /// without raising the event.
    /// </summary>
    public void AddFilter(string strExpression)
    {
      if (Filter_Add(strExpression, DecorateFilename) > 0)
        OnFilterChanged();
    }

    /// <summary>
    /// The extension is decorated into "*.ext" form, so "jpg", ".jpg" and "*.jpg" all produce the
    /// same entry.
    /// </summary>
    public void AddExtension(string strExtension)
    {
      if (Filter_Add(strExtension, DecorateExtension) > 0)
        OnFilterChanged();
    }

    public bool HaveFilter()
    {
      return _lstFilters != null && _lstFilters.Count > 0;
    }

    /// <summary>
    /// Setting the list to null rather than leaving it empty is what HaveFilter and FileMatches
    /// treat as "no filter".
    /// </summary>
    public void ClearFilter()
    {
      if (_lstFilters != null)
      {
        _lstFilters.Clear();
        _lstFilters = null;
        
        _strFileFilter  = null;
      }
    }

    /// <summary>
    /// Returns true at the first pattern that matches. With no filter at all, every name matches.
    /// </summary>
    public bool FileMatches(string strFileName)
    {
      if (!HaveFilter())
        return true;

      for (int x = 0; x < _lstFilters.Count; x++)
      {
        if (Search.IsWildcardMatch(strFileName, _lstFilters[x], true))
          return true;
      }

      return false;
    }

    #endregion Members 

    #region Members (3) 

    // Private Methods (3) 

    private string Filter_ToString()
    {
      // Both the null and the empty list give an empty string, which the Filter getter then
      // caches.
      if (_lstFilters == null)
        return string.Empty;

      if (_lstFilters.Count == 0)
        return string.Empty;

      StringBuilder sbFilter = new StringBuilder();
      char[] arrTrim = new char[2]
      {
        System.IO.Path.DirectorySeparatorChar,
        System.IO.Path.AltDirectorySeparatorChar
      };

      for (int x = 0; x < _lstFilters.Count; x++)
      {
        if ( x > 0)
          sbFilter.Append("|");
        
        // TrimStart removes the separator that DecorateFilename prefixed, so the text shows the
        // pattern as it was typed.
        sbFilter.Append(_lstFilters[x].TrimStart(arrTrim));
      }

      return sbFilter.ToString();
    }


    #endregion Methods 
  
    #region Fields (2) 

    /// <summary>
    /// The list is kept in OrdinalIgnoreCase order, because Filter_Add relies on BinarySearch with
    /// that comparer to find insertion points and to skip duplicates.
    /// </summary>
    private List<string> _lstFilters;
    private string _strFileFilter;
    #endregion Fields 
    //--------------------------------------------------------
    private int Filter_Add(string strExpression, DecorateEntry delDecorate)
    //--------------------------------------------------------
    {
      // Splits the expression on '|', trims and decorates each part, and inserts each new entry in
      // sorted position. It returns how many entries were actually added. A null or empty
      // expression adds nothing and returns 0.
      int x, y;
      string[] arrFilters;
      int intResult = 0;

      if (!string.IsNullOrEmpty(strExpression))
      {
        arrFilters = strExpression.Split('|');

        // A non-empty expression whose parts are all blank still creates an empty list; HaveFilter
        // treats that list the same as no filter.
        if (_lstFilters == null)
          _lstFilters = new List<string>();

        for (x = 0; x < arrFilters.Length; x++)
        {
          string strEntry = arrFilters[x].Trim();
          
          if (delDecorate !=null && strEntry.Length > 0)
            strEntry = delDecorate(strEntry);

          if (strEntry.Length > 0)
          {
            // A negative result is the bitwise complement of the insertion point. For example,
            // with ["\a", "\c"], "\B" yields ~1, so it is inserted at index 1, while "\A" is found
            // and skipped as a duplicate.
            y = _lstFilters.BinarySearch(strEntry, StringComparer.OrdinalIgnoreCase);
            if (y < 0)
            {
              _lstFilters.Insert(~y, strEntry);
              intResult++;
            }
          }
        }
      }

      // The cached text is dropped only when an entry was added, so a call that adds nothing keeps
      // the previous text.
      if (intResult > 0)
        _strFileFilter = null;

      return intResult;
    }

    private delegate string DecorateEntry(string strEntry);


    /// <summary>
    /// The separator is the platform's, for example '\' on Windows.
    /// </summary>
    private string DecorateFilename(string strFileName)
    {
      return System.IO.Path.DirectorySeparatorChar + strFileName;
    }

    private string DecorateExtension(string strExtension)
    {
      // Dots, asterisks and spaces are trimmed from both ends. For example, " .JPG" becomes "JPG"
      // and then "*.JPG", and "*.tar.gz" becomes "*.tar.gz" again.
      char[] arrTrim = new char[] { '.', '*', ' ' };
      strExtension = strExtension.Trim(arrTrim);

      return "*." + strExtension;
    }
  }
}
