/*
 * Applies a list of search and replace pairs to a name. Each pair is a LookupEntryProc built from
 * the rule's lookup items, and all of them share this processor's mode, case, whole-word and
 * accent settings. While being initialised, the entries call back into InitializeSearch and
 * InitializeReplace, and afterwards they read IgnoreAccents and Options.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors.Operation.Shared;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.Extensions;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
  public class Processor_TextReplaceBulk : ProcessorBase
  {
    private readonly LookupEntryProc[] _lookupEntries;
    private readonly SearchOptions _soOptions;
    private readonly bool _bMatchCase;
    private readonly bool _bWholeWord;
    private readonly bool _bIgnoreAccents;

    public Processor_TextReplaceBulk(Rule_TextReplaceBulk rbBuild) : base(rbBuild)
    {
      // The flags are assigned first, because each entry's Initialise builds its regex from them.
      _bMatchCase = rbBuild.MatchCase;
      _bWholeWord = rbBuild.WholeWord;
      _bIgnoreAccents = rbBuild.IgnoreAccents;
      _soOptions = rbBuild.SearchType;

      _lookupEntries = rbBuild.LookupItems
                              .Select(lookup => new LookupEntryProc
                                                {
                                                  SearchFor = lookup.Key,
                                                  ReplaceWith = lookup.Value
                                                })
                              .ToArray();

      foreach (LookupEntryProc lookupEntry in _lookupEntries)
        lookupEntry.Initialise(this);
    }


    public bool IgnoreAccents => _bIgnoreAccents;

    public SearchOptions Options => _soOptions;

    public override bool SupportsMatch()
    {
      return true;
    }

    /// <summary>
    /// True when any entry matches the original input; entries are tested one by one and are not
    /// chained.
    /// </summary>
    public override bool IsMatch(IProcessorContext processorContext, string strSource)
    {
      foreach (LookupEntryProc lookupEntry in _lookupEntries)
      {
        if (lookupEntry.IsMatch(this, strSource))
          return true;
      }

      return false;
    }

    /// <summary>
    /// No single regex covers all the entries, so none is returned.
    /// </summary>
    public override Regex? GetMatchExpression()
    {
      return null;
    }

    public override string ProcessValue(IProcessorContext processorContext, string strSource)
    {
      // An empty input returns here before any entry runs, so an entry with an empty term adds
      // text only after an earlier entry produced an empty result.
      if (string.IsNullOrEmpty(strSource))
        return strSource;

      // Entries run in order, each on the previous one's output: pairs a to b and then b to c turn
      // "a" into "c".
      foreach (LookupEntryProc lookupEntry in _lookupEntries)
        strSource = lookupEntry.ProcessString(this, strSource);

      return strSource;
    }

    internal Regex? InitializeSearch(string strSearchFor)
    {
      StringBuilder sbExpress = new StringBuilder();
      RegexOptions regexOption = RegexOptions.Multiline | RegexOptions.Compiled;
      bool bWildcard = _soOptions == SearchOptions.Wildcard;

      if (!_bMatchCase)
        regexOption |= RegexOptions.IgnoreCase;

      // Unlike the single replace, a wildcard term without whole word is anchored by ^ and $, so
      // it must cover a whole line rather than any part of one.
      if (_bWholeWord)
        sbExpress.Append("(^|\\b)");
      else if (bWildcard)
        sbExpress.Append("^");

      switch (_soOptions)
      {
        case SearchOptions.Normal:
          sbExpress.Append(strSearchFor.EscapeRegex());
          break;

        case SearchOptions.Wildcard:
          sbExpress.Append(strSearchFor.WildCardToRegexString());
          break;

        case SearchOptions.RegularExpression:
          sbExpress.Append(strSearchFor);
          break;
      }

      if (_bWholeWord)
        sbExpress.Append("(\\b|$)");
      else if (bWildcard)
        sbExpress.Append("$");

      try
      {
        // An invalid pattern gives null, and that entry then neither matches nor changes text.
        return new Regex(sbExpress.ToString(), regexOption);
      }
      catch
      {
        // swallow this as we do nothing with it, we have to use defaults.
      }

      return null;
    }

    internal string InitializeReplace(string strReplaceWith)
    {
      switch (_soOptions)
      {
        case SearchOptions.Normal:
        case SearchOptions.Wildcard:
          return strReplaceWith.EscapeRegexReplace();

        case SearchOptions.RegularExpression:
          return strReplaceWith.UnescapeRegexTypeable();
      }

      return strReplaceWith.EscapeRegexReplace();
    }
  }
}
