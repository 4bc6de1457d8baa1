/*
 * Finds and replaces one search term in a name, taking the term literally, as a wildcard or as a
 * regular expression. The constructor copies the rule's settings, strips accents when asked, and
 * builds the regex and the replacement string once. IsMatch and ProcessValue reuse them for every
 * input. An invalid pattern leaves no regex, so IsMatch is false and the input comes back
 * unchanged.
 */
using System.Text;
using System.Text.RegularExpressions;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.Extensions;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
  public class Processor_TextReplace : ProcessorBase
  {
    private readonly SearchOptions _soOptions;
    private readonly string _strSearchFor;
    private readonly string _strReplaceWith;
    private readonly bool _bMatchCase;
    private readonly bool _bWholeWord;
    private readonly bool _bIgnoreAccents;
    private readonly string _strSearchForLocal;
    private readonly string _strReplaceWithLocal;
    private readonly Regex? _reMatch;

    public Processor_TextReplace(Rule_TextReplace rbBuild) : base(rbBuild)
    {
      _strSearchFor = rbBuild.SearchFor;
      _strReplaceWith = rbBuild.ReplaceWith;
      _bMatchCase = rbBuild.MatchCase;
      _bWholeWord = rbBuild.WholeWord;
      _bIgnoreAccents = rbBuild.IgnoreAccents;
      _soOptions = rbBuild.SearchType;

      // Accents are stripped from the term before the regex is built, and later from each input,
      // so both sides are compared without diacritics. InitializeSearch and InitializeReplace read
      // the flag fields, so those must be set before these calls.
      _strSearchForLocal = _bIgnoreAccents ? _strSearchFor.RemoveDiacritics() : _strSearchFor;

      _reMatch = InitializeSearch(_strSearchForLocal);
      _strReplaceWithLocal = InitializeReplace(_strReplaceWith);
    }

    public override bool SupportsMatch()
    {
      return true;
    }

    public override bool IsMatch(IProcessorContext processorContext, string strSource)
    {
      // An empty term matches only an empty input, and never in regular expression mode.
      if (string.IsNullOrEmpty(_strSearchForLocal))
        return _soOptions != SearchOptions.RegularExpression && string.IsNullOrEmpty(strSource);

      if (string.IsNullOrEmpty(strSource))
        return false;

      if (_reMatch != null)
      {
        if (_bIgnoreAccents)
          strSource = strSource.RemoveDiacritics();

        return _reMatch.IsMatch(strSource);
      }

      return false;
    }

    public override Regex? GetMatchExpression()
    {
      return _reMatch;
    }

    public override string ProcessValue(IProcessorContext processorContext, string strSource)
    {
      return ProcessString(strSource);
    }

    private string ProcessString(string strSource)
    {
      if (string.IsNullOrEmpty(_strSearchForLocal))
      {
        // With an empty term outside regex mode, an empty input becomes the replacement text and
        // any other input is left alone.
        if (_soOptions != SearchOptions.RegularExpression)
        {
          if (string.IsNullOrEmpty(strSource))
            return _strReplaceWithLocal;

          return strSource;
        }

        return strSource;
      }

      // A null input becomes empty so that the regex still runs on it; a pattern that matches
      // empty text then gives the replacement.
      if (string.IsNullOrEmpty(strSource))
        strSource = string.Empty;

      if (_reMatch != null)
      {
        bool LastReplace = false;

        // The result is built from the stripped input, so accents also disappear from the parts of
        // the text that did not match.
        if (_bIgnoreAccents)
          strSource = strSource.RemoveDiacritics();

        // After a non-empty match, a pattern can also match empty at the very next position.
        // LastReplace blanks that one empty match, so that a replacement is not doubled; other
        // empty matches get the replacement.
        return _reMatch.Replace(strSource, match =>
                                           {
                                             // Example with pattern a* and replacement X on
                                             // "baac": the empty match at 0 gives X, "aa" gives X,
                                             // the empty match at 3 is blanked and the empty match
                                             // at 4 gives X, so the result is "XbXcX".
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


    internal Regex? InitializeSearch(string strSearchFor)
    {
      StringBuilder sbExpress = new StringBuilder();
      // Multiline lets ^ and $ match at every line break.
      RegexOptions regexOption = RegexOptions.Multiline | RegexOptions.Compiled;

      if (!_bMatchCase)
        regexOption |= RegexOptions.IgnoreCase;

      // (^|\b) and (\b|$) are capture groups, so with whole word on, a user's group 1 in regex
      // mode becomes group 2.
      if (_bWholeWord)
        sbExpress.Append("(^|\\b)");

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

      // An invalid pattern, such as an unbalanced "(" in regex mode, ends in the catch and returns
      // null.
      try
      {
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
      // The replacement is prepared per mode because match.Result reads it as a substitution
      // pattern; any other mode gets the Normal treatment.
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
