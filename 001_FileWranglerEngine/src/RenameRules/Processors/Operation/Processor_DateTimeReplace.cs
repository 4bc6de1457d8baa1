/*
 * Finds dates or times in a name and rewrites the ones selected by the rule. The constructor
 * copies the rule settings and builds two things once: the regex that finds candidates and the
 * composite format string used to write a date back out. ProcessValue walks every regex match in
 * order and parses it in one of three ways: as Unix seconds, through the manual format expression,
 * or by the generic date pattern. It then decides whether to change the match, applies the action,
 * and rebuilds the string with the text between matches left as it was. MakeFormatRegex turns a
 * manual format expression into the pattern text the constructor embeds.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using WelmeLio.Core.Extensions;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
    public class Processor_DateTimeReplace : ProcessorBase
    {
        #region Fields

        /// <summary>
        /// Selects which parsed matches are changed: all of them, the one at a given offset, or
        /// those equal to _dtMatchDateTime.
        /// </summary>
        private readonly ReplaceMatchDateTime _rmMatch;
        private DateTime _dtMatchDateTime;

        private readonly MatchMethodDateTime _matchFormat;
        private readonly string _strMatchExpression;
        private readonly bool _bMatchIncludeTime;
        private readonly bool _bMatchWholeDateTime;
        private readonly CultureInfo _ciMatchRegion;

        private readonly int _intMatchOffset;
        private readonly OffsetPosition _opMatchOffsetAnchor;

        private readonly ReplaceOperationDateTime _roAction;
        private DateTime _dtActionDateTime;
        private readonly bool _bActionIncludeTime;
        private readonly TimeSpan _tsActionTimeSpan;

        private readonly FormatDateTime _fmtOutput;
        private readonly string _strFormatCustom;
        private readonly CultureInfo _ciFormatRegion;
        private readonly Regex _reDateTime;
        private readonly string _strFormat;

        /// <summary>
        /// Matches each run of non-digits, so the generic parser can swap any separator for the
        /// region's own.
        /// </summary>
        private readonly Regex _reNotNumbers = new Regex("[^0-9]+", RegexOptions.Compiled);
        #endregion

        public Processor_DateTimeReplace(Rule_DateTimeReplace rbBuild)
            :
            base(rbBuild)
        {
            _rmMatch = rbBuild.Match;
            _dtMatchDateTime = rbBuild.MatchDateTime;

            _matchFormat = rbBuild.MatchFormat;
            _strMatchExpression = rbBuild.MatchExpression;
            _bMatchIncludeTime = rbBuild.MatchIncludeTime;
            _bMatchWholeDateTime = rbBuild.MatchWholeDateTime;
            _ciMatchRegion = rbBuild.MatchRegion;

            _intMatchOffset = rbBuild.MatchOffset;
            _opMatchOffsetAnchor = rbBuild.MatchOffsetAnchor;

            _roAction = rbBuild.Action;
            _dtActionDateTime = rbBuild.ActionDateTime;
            _bActionIncludeTime = rbBuild.ActionIncludeTime;
            _tsActionTimeSpan = rbBuild.ActionTimeSpan;

            _fmtOutput = rbBuild.OutputFormat;
            _strFormatCustom = rbBuild.FormatCustom;
            _ciFormatRegion = rbBuild.FormatRegion;

            StringBuilder sbTemp = new StringBuilder();

            // With whole-date matching on, word boundaries on both sides stop a date from being
            // found inside a longer run of digits or letters.
            if (_bMatchWholeDateTime)
                sbTemp.Append(@"\b");
            if (_matchFormat == MatchMethodDateTime.Unix)
            {
                // The outer capture holds the whole candidate. ProcessValue reads Groups[0], so
                // replacement spans the full match, including any boundaries.
                sbTemp.Append("(");
                sbTemp.Append(@"\d+");
                sbTemp.Append(")");
            }
            else if (_matchFormat == MatchMethodDateTime.Manual && !string.IsNullOrEmpty(_strMatchExpression))
            {
                sbTemp.Append("(");
                MakeFormatRegex(_strMatchExpression, sbTemp);
                sbTemp.Append(")");
            }
            else
            {
                sbTemp.Append("(");
                // This accepts any two single separators between digit groups, for example
                // "2021-03-05", "5/3/2021" or "05.03.21". Which part is the day or the month is
                // left to the region's parsing in ProcessValue.
                sbTemp.Append(@"(?<date>[0-9]{1,4}[^\w\s]{1}[0-9]{1,2}[^\w\s]{1}[0-9]{1,4})");
                if (_bMatchIncludeTime)
                {
                    // Adds an optional time after whitespace, with hours and minutes, optional
                    // seconds and an optional fraction captured as "ms". ProcessValue never reads
                    // "ms", so any fraction is matched and replaced but not parsed.
                    sbTemp.Append(@"\s+(?<time>[0-9]{1,2}[^\w\s]{1}[0-9]{1,2}([^\w\s]{1}[0-9]{1,2})?)(?<ms>[^\w\s]{1}[0-9]+)?");
                }
                sbTemp.Append(")");
            }
            if (_bMatchWholeDateTime)
                sbTemp.Append(@"\b");

            _reDateTime = new Regex(sbTemp.ToString(),
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

            // The same builder is reused for the output format. Clearing it here keeps the regex
            // text out of the format string.
            sbTemp.Length = 0;
            // Every branch produces a single-argument composite format such as "{0:d}", later
            // filled with the region in AppendFormat.
            sbTemp.Append("{0:");
            switch (_fmtOutput)
            {
                case FormatDateTime.ShortDate:
                default:
                    sbTemp.Append("d");
                    break;
                case FormatDateTime.LongDate:
                    sbTemp.Append("D");
                    break;
                case FormatDateTime.FullShortTime:
                    sbTemp.Append("f");
                    break;
                case FormatDateTime.FullLongTime:
                    sbTemp.Append("F");
                    break;
                case FormatDateTime.GeneralShortTime:
                    sbTemp.Append("g");
                    break;
                case FormatDateTime.GeneralLongTime:
                    sbTemp.Append("G");
                    break;
                case FormatDateTime.MonthDay:
                    sbTemp.Append("M");
                    break;
                case FormatDateTime.Internet:
                    sbTemp.Append("R");
                    break;
                case FormatDateTime.Sortable:
                    // Sortable writes a custom pattern with dots between the time parts, for
                    // example 2021-03-05 14.30.00.
                    sbTemp.Append("yyyy-MM-dd HH.mm.ss");
                    break;
                case FormatDateTime.ShortTime:
                    sbTemp.Append("t");
                    break;
                case FormatDateTime.LongTime:
                    sbTemp.Append("T");
                    break;
                case FormatDateTime.YearMonth:
                    sbTemp.Append("Y");
                    break;
                case FormatDateTime.Custom:
                    // The custom text goes in raw, so any braces it holds become part of the
                    // composite format string.
                    sbTemp.Append(_strFormatCustom);
                    break;
            }
            sbTemp.Append("}");

            _strFormat = sbTemp.ToString();
        }

        public override bool SupportsMatch()
        {
            return true;
        }

        public override bool IsMatch(IProcessorContext processorContext, string strSource)
        {
            if (_reDateTime == null)
                return false;
            if (string.IsNullOrEmpty(strSource))
                return false;

            return _reDateTime.IsMatch(strSource);
        }

        public override Regex GetMatchExpression()
        {
            return _reDateTime;
        }

        public override string ProcessValue(IProcessorContext processorContext, string strSource)
        {
            // A DateTime-match rule whose target was never set (MinValue) can select nothing, so
            // the source is returned untouched without running the regex.
            if (_rmMatch == ReplaceMatchDateTime.DateTime && _dtMatchDateTime == DateTime.MinValue)
                return strSource;
            if (string.IsNullOrEmpty(strSource))
                return strSource;

            MatchCollection mcDates = _reDateTime.Matches(strSource);
            int nDateIndex = -1;
            // Turns the offset into a match index. Front counts from the first match; End counts
            // back from the last, so with 3 matches and offset 0 the index is 3 - 0 - 1 = 2. With
            // any other anchor it stays -1, and no match is chosen.
            if (_rmMatch == ReplaceMatchDateTime.Offset)
            {
                switch (_opMatchOffsetAnchor)
                {
                    case OffsetPosition.Front:
                        nDateIndex = _intMatchOffset;
                        break;
                    case OffsetPosition.End:
                        nDateIndex = mcDates.Count - _intMatchOffset - 1;
                        break;
                }
            }

            StringBuilder sbBuilder = new StringBuilder();
            int nLastIndex = 0;

            for (int i = 0; i < mcDates.Count; i++)
            {
                Match maDate = mcDates[i];
                Group grDate = maDate.Groups[0];
                // Copies the unmatched text between the previous match and this one. nLastIndex
                // then moves past this match, so the whole source is rebuilt piece by piece.
                sbBuilder.Append(strSource.Substring(nLastIndex, grDate.Index - nLastIndex));

                bool fReplace = false;

                DateTime dtMatch = DateTime.MinValue;
                string strMatch;
                bool fParsed;

                if (_matchFormat == MatchMethodDateTime.Unix)
                {
                    strMatch = maDate.Value;
                    fParsed = false;
                    long nParse;
                    // A value that fails long parsing or exceeds MaxUnixTime stays unparsed and is
                    // copied through unchanged.
                    if (long.TryParse(strMatch, out nParse))
                    {
                        if (nParse <= DateTimeExtensions.MaxUnixTime())
                        {
                            dtMatch = DateTimeExtensions.UnixTimeToDateTime(nParse);
                            fParsed = true;
                        }
                    }
                }
                else if (_matchFormat == MatchMethodDateTime.Manual && !string.IsNullOrEmpty(_strMatchExpression))
                {
                    strMatch = maDate.Value;

                    // Parse errors from the user's expression or region are swallowed and treated
                    // as no parse, so one bad match never stops the rename.
                    try
                    {
                        fParsed = DateTime.TryParseExact(strMatch, _strMatchExpression, _ciMatchRegion,
                            DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                                DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dtMatch);
                    }
                    catch (Exception)
                    {
                        fParsed = false;
                    }
                }
                else
                {
                    // Swaps every separator for the region's date separator before parsing, e.g.
                    // "2021.03.05" becomes "2021/03/05" under a region that uses "/". The order of
                    // day, month and year then follows that region.
                    strMatch = _reNotNumbers.Replace(maDate.Groups["date"].Value, _ciMatchRegion.DateTimeFormat.DateSeparator);
                    if (_bMatchIncludeTime)
                    {
                        strMatch += " ";
                        // The time gets the same treatment with the time separator. Only the
                        // "time" group is appended, so a captured fraction plays no part in the
                        // parsed value.
                        strMatch += _reNotNumbers.Replace(maDate.Groups["time"].Value,
                            _ciMatchRegion.DateTimeFormat.TimeSeparator);
                    }
                    fParsed = DateTime.TryParse(strMatch, _ciMatchRegion,
                        DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                            DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dtMatch);
                }
                if (fParsed)
                {
                    switch (_rmMatch)
                    {
                        case ReplaceMatchDateTime.DateTime:
                            // In DateTime mode, the action's include-time flag decides the
                            // comparison: the exact instant when set, the calendar date only when
                            // clear.
                            if (_bActionIncludeTime)
                            {
                                if (dtMatch == _dtMatchDateTime)
                                {
                                    fReplace = true;
                                }
                            }
                            else
                            {
                                if (dtMatch.Date == _dtMatchDateTime.Date)
                                {
                                    fReplace = true;
                                }
                            }

                            break;
                        case ReplaceMatchDateTime.Offset:
                            // Offset mode changes only the match whose position equals the index
                            // computed before the loop.
                            if (i == nDateIndex)
                                fReplace = true;
                            break;
                        case ReplaceMatchDateTime.All:
                            fReplace = true;
                            break;
                    }
                }

                if (fReplace)
                {
                    switch (_roAction)
                    {
                        case ReplaceOperationDateTime.Replace:
                            if (_bActionIncludeTime)
                            {
                                dtMatch = _dtActionDateTime;
                            }
                            else
                            {
                                // Without time, only the date is replaced and the matched time is
                                // kept, e.g. match 2021-03-05 14:30 with action date 2022-01-01
                                // gives 2022-01-01 14:30.
                                dtMatch = _dtActionDateTime.Date + dtMatch.TimeOfDay;
                            }
                            break;
                        case ReplaceOperationDateTime.Add:
                            dtMatch = dtMatch + _tsActionTimeSpan;
                            break;
                        case ReplaceOperationDateTime.Subtract:
                            dtMatch = dtMatch - _tsActionTimeSpan;
                            break;
                        // KeepMatch leaves the value alone, but it is still written below in the
                        // output format, so the match is reformatted.
                        case ReplaceOperationDateTime.KeepMatch:
                            break;
                    }

                    sbBuilder.AppendFormat(_ciFormatRegion, _strFormat, dtMatch);

                }
                else
                {
                    // Matches that did not parse or were not selected keep their original text.
                    sbBuilder.Append(grDate.Value);
                }
                nLastIndex = grDate.Index + grDate.Length;
            }

            // Appends the text after the last match; with no matches this copies the whole source.
            sbBuilder.Append(strSource.Substring(nLastIndex, strSource.Length - nLastIndex));

            return sbBuilder.ToString();
        }

        private void MakeFormatRegex(string strSource, StringBuilder sbTarget)
        {
            // Each run of one specifier letter is one token; the letters are case-sensitive, so
            // "M" means month and "m" means minute. Text between tokens is copied into the pattern
            // as it stands.
            Regex re = new Regex(@"(\s+)|([y]+)|([M]+)|([d]+)|([hH]+)|([m]+)|([s]+)|([f]+)|([t]+)|([z]+)");

            int nLastIndex = 0;

            MatchCollection mcMatches = re.Matches(strSource);

            for (int i = 0; i < mcMatches.Count; i++)
            {
                Match maMatch = mcMatches[i];
                string strText = maMatch.Value;
                bool fAlpha = false;
                sbTarget.Append(strSource.Substring(nLastIndex, maMatch.Index - nLastIndex));
                if (strText.Length > 0)
                {
                    if (!char.IsWhiteSpace(strText[0]))
                    {
                        string strGroup = string.Empty;
                        int nMin = 0;
                        int nMax = 0;
                        switch (strText[0])
                        {
                            case 'y':
                                strGroup = "yr";
                                nMin = 0;
                                // Years never get a lower bound: "y" and "yy" need exactly 2
                                // digits, and "yyyy" needs exactly 4.
                                nMax = Math.Max(strText.Length, 2);
                                break;
                            case 'M':
                                strGroup = "mth";
                                // One letter allows 1 or 2 characters, so "d" gives [0-9]{1,2} and
                                // "dd" gives [0-9]{2}. Three letters switch to letters, so "MMM"
                                // gives [a-z]{3}, which also matches upper case because the regex
                                // ignores case.
                                nMin = strText.Length < 2 ? 1 : 0;
                                nMax = Math.Max(strText.Length, 2);
                                fAlpha = strText.Length >= 3;
                                // Four or more letters (a full month or weekday name) set nMax to
                                // 0, which below becomes [a-z]+ with no length limit.
                                if (strText.Length > 3)
                                {
                                    nMax = 0;
                                }
                                break;
                            case 'd':
                                strGroup = "day";
                                nMin = strText.Length < 2 ? 1 : 0;
                                nMax = Math.Max(strText.Length, 2);
                                fAlpha = strText.Length >= 3;
                                if (strText.Length > 3)
                                {
                                    nMax = 0;
                                }
                                break;
                            case 'h':
                            case 'H':
                                strGroup = "hr";
                                nMin = strText.Length < 2 ? 1 : 0;
                                nMax = Math.Max(strText.Length, 2);
                                break;
                            case 'm':
                                strGroup = "min";
                                nMin = strText.Length < 2 ? 1 : 0;
                                nMax = Math.Max(strText.Length, 2);
                                break;
                            case 's':
                                strGroup = "sec";
                                nMin = strText.Length < 2 ? 1 : 0;
                                nMax = Math.Max(strText.Length, 2);
                                break;
                            case 'f':
                                strGroup = "mil";
                                nMin = strText.Length < 2 ? 1 : 0;
                                nMax = Math.Max(strText.Length, 2);
                                break;
                            case 't':
                                strGroup = "ap";
                                nMin = strText.Length < 2 ? 1 : 0;
                                nMax = Math.Max(strText.Length, 2);
                                // The AM/PM token always matches letters, e.g. "tt" gives
                                // [a-z]{2}.
                                fAlpha = true;
                                break;
                            case 'z':
                                strGroup = "zon";
                                nMin = strText.Length < 2 ? 1 : 0;
                                nMax = Math.Max(strText.Length, 2);
                                break;
                        }

                        sbTarget.Append("(?<");
                        sbTarget.Append(strGroup);
                        sbTarget.Append(">");
                        sbTarget.Append(fAlpha ? @"[a-z]" : @"[0-9]");
                        // When nMax does not exceed nMin, only a "+" quantifier is possible, which
                        // is how the long-name cases get an open length.
                        if (nMax > nMin)
                        {
                            sbTarget.Append("{");

                            if (nMin > 0)
                            {
                                sbTarget.Append(nMin);
                                sbTarget.Append(",");
                                sbTarget.Append(nMax);
                            }
                            else
                            {
                                sbTarget.Append(nMax);
                            }

                            sbTarget.Append("}");
                        }
                        else
                        {
                            sbTarget.Append("+");
                        }

                        sbTarget.Append(")");
                    }
                    else
                    {
                        // Whitespace in the expression matches any amount of whitespace, so
                        // spacing in the name need not match it exactly.
                        sbTarget.Append(@"(?<spc>\s+)");
                    }
                }
                nLastIndex = maMatch.Index + maMatch.Length;
            }

            // The trailing literal text is appended. For "yyyy-MM-dd" the result is
            // (?<yr>[0-9]{4})-(?<mth>[0-9]{2})-(?<day>[0-9]{2}).
            sbTarget.Append(strSource.Substring(nLastIndex, strSource.Length - nLastIndex));
        }
    }
}
