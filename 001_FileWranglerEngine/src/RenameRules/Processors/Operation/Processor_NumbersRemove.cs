/*
 * Strips numbers from a name at the front, at the end, and in the middle. All three use one match
 * expression from NumberHelper for the configured format and region. Initialize builds the three
 * anchored regexes once. ProcessValue applies front and end removal first, then the middle action
 * on what is left.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
    public class Processor_NumbersRemove : ProcessorBase
    {
        private readonly NumberFormat _numberFormat;
        private readonly CultureInfo _ciParseRegion;
        private readonly bool _bRemoveFront;
        private readonly bool _bRemoveEnd;
        private readonly RemoveCentre _teAction;
        private readonly string _strCollapseTo;
        private readonly bool _bIncludeNonChars;

        private Regex _reFront;
        private Regex _reCentre;
        private Regex _reEnd;

        public Processor_NumbersRemove(Rule_NumbersRemove rbBuild)
            :
            base(rbBuild)
        {
            _numberFormat = rbBuild.NumberFormat;
            _ciParseRegion = rbBuild.ParseRegion;
            _bRemoveFront = rbBuild.RemoveFront;
            _bRemoveEnd = rbBuild.RemoveEnd;
            _teAction = rbBuild.CentreAction;
            _strCollapseTo = rbBuild.CentreCollapseTo;
            _bIncludeNonChars = rbBuild.IncludeNonChars;
            Initialize();
        }

        public override string ProcessValue(IProcessorContext processorContext, string strSource)
        {
            if (string.IsNullOrEmpty(strSource))
                return strSource;

            string strResult = strSource;

            if (_bRemoveFront)
            {
                // The front and end regexes each remove one number at their anchor. Running them
                // before the middle step keeps those numbers from being collapsed into separator
                // text.
                strResult = _reFront.Replace(strResult, string.Empty);
            }

            if (_bRemoveEnd)
            {
                strResult = _reEnd.Replace(strResult, string.Empty);
            }

            switch (_teAction)
            {
                case RemoveCentre.Collapse:
                    // Collapse replaces each run of adjacent numbers with the collapse text, not
                    // each number on its own, because the middle pattern repeats the expression
                    // with "+".
                    strResult = _reCentre.Replace(strResult, _strCollapseTo);
                    break;
                case RemoveCentre.Remove:
                    strResult = _reCentre.Replace(strResult, string.Empty);
                    break;
                case RemoveCentre.Leave:
                    break;
                default:
                    break;
            }

            return strResult;
        }

        private void Initialize()
        {
            string strFormat = NumberHelper.GetNumberMatchExpression(_numberFormat, _ciParseRegion);
            if (_bIncludeNonChars)
            {
                // Non-word characters around a number are removed with it. For example, if the
                // expression matches "01", front removal turns "01 - Song" into "Song".
                strFormat = @"\W*" + strFormat + @"\W*";
            }
            _reFront = new Regex(@"^" + strFormat,
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
            _reCentre = new Regex(@"(" + strFormat + ")+",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
            _reEnd = new Regex(strFormat + @"$",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        }
    }
}
