/*
 * Holds one search and replace pair for the bulk replace processor. Initialise must run before
 * IsMatch or ProcessString. It strips accents from the term when the owner asks, then has the
 * owner build the regex and the prepared replacement from its settings. The owner is passed into
 * each call rather than stored.
 */
using System;
using System.Text.RegularExpressions;
using FileWrangler.Engine.RenameRules.Constant;
using WelmeLio.Core.Text.Common;

namespace FileWrangler.Engine.RenameRules.Processors.Operation.Shared
{
  public class LookupEntryProc
  {
    private string _strSearchFor = string.Empty;
    private string _strReplaceWith = string.Empty;
    private string _strSearchForLocal = string.Empty;
    private string _strReplaceWithLocal = string.Empty;
    private Regex? _reMatch;

    public string SearchFor
    {
      get => _strSearchFor;
      set => _strSearchFor = value;
    }

    public string ReplaceWith
    {
      get => _strReplaceWith;
      set => _strReplaceWith = value;
    }

    /// <summary>
    /// Setting SearchFor or ReplaceWith after this does not change matching until Initialise runs
    /// again.
    /// </summary>
    internal void Initialise(Processor_TextReplaceBulk operationTextReplace)
    {
      _strSearchForLocal = operationTextReplace.IgnoreAccents ? _strSearchFor.RemoveDiacritics() : _strSearchFor;
      _strReplaceWithLocal = operationTextReplace.InitializeReplace(_strReplaceWith);

      _reMatch = operationTextReplace.InitializeSearch(_strSearchForLocal);
    }

    internal bool IsMatch(Processor_TextReplaceBulk processorContext, string strSource)
    {
      // The empty check here uses the raw term, whereas ProcessString checks the accent-stripped
      // one.
      if (string.IsNullOrEmpty(_strSearchFor))
        return processorContext.Options != SearchOptions.RegularExpression && string.IsNullOrEmpty(strSource);

      if (string.IsNullOrEmpty(strSource))
        return false;

      if (_reMatch != null)
      {
        if (processorContext.IgnoreAccents)
          strSource = strSource.RemoveDiacritics();

        return _reMatch.IsMatch(strSource);
      }

      return false;
    }

    internal string ProcessString(Processor_TextReplaceBulk processorContext, string strSource)
    {
      // With an empty term outside regex mode, an empty input becomes the replacement and any
      // other input passes through.
      if (string.IsNullOrEmpty(_strSearchForLocal))
      {
        if (processorContext.Options != SearchOptions.RegularExpression)
        {
          if (string.IsNullOrEmpty(strSource))
            return _strReplaceWithLocal;

          return strSource;
        }

        return strSource;
      }

      // Unlike the single replace, an empty input is returned untouched here, so a pattern that
      // matches empty text adds nothing to it.
      if (string.IsNullOrEmpty(strSource))
        return strSource;

      if (_reMatch != null)
      {
        bool LastReplace = false;

        // The output is built from the stripped input, so accents are also lost from text that did
        // not match.
        if (processorContext.IgnoreAccents)
          strSource = strSource.RemoveDiacritics();

        // Empty matches are handled as in the single replace: the empty match right after a
        // non-empty one is blanked, and other empty matches get the replacement.
        return _reMatch.Replace(strSource, match =>
                                           {
                                             // Example with pattern a* and replacement X on
                                             // "baac": the result is "XbXcX", with the empty match
                                             // right after "aa" blanked.
                                             if (match.Length > 0)
                                             {
                                               LastReplace = true;

                                               return match.Result(_strReplaceWithLocal);
                                             }

                                             if (!LastReplace)
                                             {
                                               return match.Result(_strReplaceWithLocal);
                                             }

                                             LastReplace = false;

                                             return string.Empty;
                                           });
      }

      return strSource;
    }
  }
}
