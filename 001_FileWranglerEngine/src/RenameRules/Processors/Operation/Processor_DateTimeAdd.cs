/*
 * Inserts a formatted date and time into a name. The constructor turns the rule's display choice
 * into a composite format string once. ProcessValue then picks the moment to use and formats it
 * with the rule's culture. It pads the text with the rule's padding wherever it meets neighbouring
 * characters, and ProcessorAddTextAction places it. When the culture cannot apply the format, the
 * result is "???" rather than an exception.
 */
using System;
using System.Globalization;
using System.Text;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors.Shared;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
    public class Processor_DateTimeAdd : ProcessorBase
    {
        private readonly DateSource _dateSource;
        private readonly FormatDateTime _fmtDisplay;
        /// <summary>
        /// Used only when the display is Custom, where it becomes the whole format specifier.
        /// </summary>
        private readonly string _strDisplay;
        private readonly CultureInfo _ciRegion;
        private readonly string _strTextPadding;

        /// <summary>
        /// Copy of the rule's placement and offset; it decides both the padding and where the text
        /// lands.
        /// </summary>
        private readonly ProcessorAddTextAction _ataAdd;

        private readonly string _strFormat;

        public Processor_DateTimeAdd(Rule_DateTimeAdd rbBuild) :
            base(rbBuild)
        {
            _dateSource = rbBuild.Source;

            _fmtDisplay = rbBuild.Display;
            _strDisplay = rbBuild.DisplayManual;

            _ciRegion = rbBuild.Region;

            _strTextPadding = rbBuild.TextPadding;

            _ataAdd = new ProcessorAddTextAction(rbBuild.Position);

            // Builds a composite format such as "{0:d}" for ShortDate, so that a single
            // AppendFormat call later applies it to the date.
            StringBuilder sbFormat = new StringBuilder();
            sbFormat.Append("{0:");

            switch (_fmtDisplay)
            {
                case FormatDateTime.ShortDate:
                    sbFormat.Append("d");
                    break;
                case FormatDateTime.LongDate:
                    sbFormat.Append("D");
                    break;
                case FormatDateTime.FullShortTime:
                    sbFormat.Append("f");
                    break;
                case FormatDateTime.FullLongTime:
                    sbFormat.Append("F");
                    break;
                case FormatDateTime.GeneralShortTime:
                    sbFormat.Append("g");
                    break;
                case FormatDateTime.GeneralLongTime:
                    sbFormat.Append("G");
                    break;
                case FormatDateTime.MonthDay:
                    sbFormat.Append("M");
                    break;
                case FormatDateTime.Internet:
                    sbFormat.Append("R");
                    break;
                case FormatDateTime.Sortable:
                    // Spelled out with dots between the time parts, so the result carries no
                    // colon, which Windows file names cannot contain.
                    sbFormat.Append("yyyy-MM-dd HH.mm.ss");
                    break;
                case FormatDateTime.ShortTime:
                    sbFormat.Append("t");
                    break;
                case FormatDateTime.LongTime:
                    sbFormat.Append("T");
                    break;
                case FormatDateTime.YearMonth:
                    sbFormat.Append("Y");
                    break;
                case FormatDateTime.Custom:
                    // The manual text is appended as it stands; if it is not a valid format,
                    // AppendFormat throws FormatException and the result becomes "???".
                    sbFormat.Append(_strDisplay);
                    break;
                default:
                    sbFormat.Append("d");
                    break;
            }

            sbFormat.Append("}");

            _strFormat = sbFormat.ToString();
        }

        public override string ProcessValue(IProcessorContext processorContext, string strSource)
        {
            // Null is turned into an empty string because the padding checks and Process read its
            // Length.
            if (string.IsNullOrEmpty(strSource))
                strSource = string.Empty;

            string strReturn;
            try
            {
                DateTime dtInsert;
                switch (_dateSource)
                {
                    case DateSource.SystemTime:
                        dtInsert = DateTime.Now;
                        break;
                    case DateSource.SystemTimeUTC:
                        dtInsert = DateTime.UtcNow;
                        break;
                    case DateSource.FileCreated:
                        // File dates come from the physical file in the context; the system times
                        // ignore the file.
                        dtInsert = processorContext.File.Physical.Created;
                        break;
                    case DateSource.FileModified:
                        dtInsert = processorContext.File.Physical.LastModified;
                        break;
                    case DateSource.FileLastAccessed:
                        dtInsert = processorContext.File.Physical.LastAccessed;
                        break;
                    default:
                        dtInsert = DateTime.Now;
                        break;
                }

                StringBuilder sbText = new StringBuilder();
                // Formats with _ciRegion, so standard specifiers such as "D" follow that culture's
                // patterns.
                sbText.AppendFormat(_ciRegion, _strFormat, dtInsert);

                // Replace skips padding altogether, and the Add actions pad only a side that meets
                // existing text. Example: AddFront, offset 0, source "photo", padding "_".
                // IsAtStart is true, so there is no leading pad. IsAtEnd is false, so the text
                // gains a trailing "_" and lands in front of "photo".
                switch (_ataAdd.TextAction)
                {
                    case AddTextAction.Action.AddFront:
                    case AddTextAction.Action.AddEnd:
                        if (!_ataAdd.IsAtStart(strSource, sbText.Length))
                            sbText.Insert(0, _strTextPadding);

                        if (!_ataAdd.IsAtEnd(strSource, sbText.Length))
                            sbText.Append(_strTextPadding);
                        break;
                }
                strReturn = sbText.ToString();
            }
            catch (FormatException)
            {
                strReturn = "???";
            }

            // Even "???" is inserted at the configured position.
            return _ataAdd.Process(strSource, strReturn);
        }
    }
}
