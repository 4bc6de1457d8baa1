/*
 * Base for every rename processor. At construction it copies a rule's id, name, target part and
 * index, and ApplyRule decides which part of a file name the subclass's ProcessValue sees. For the
 * combined name, or for an entry that is not a file, ProcessValue gets the full text. Otherwise
 * the name is split at its last dot, the requested parts are processed and the two are joined
 * again.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRulesContext;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors
{
    public abstract class ProcessorBase
    {
        /// <summary>
        /// Reused by every ApplyRule call on this instance and cleared at the start of each one.
        /// </summary>
        private readonly StringBuilder _sbBuffer = new StringBuilder();

        private readonly Guid _guidId;
        private readonly string _strName;
        private readonly FileNamePart _apApplies;
        private readonly int _intIndex;

        protected ProcessorBase(FileWranglerule ruleUse)
        {
            _guidId = ruleUse.ID;
            _strName = ruleUse.Name;
            _apApplies = ruleUse.AppliesTo;
            _intIndex = ruleUse.Index;
        }

        public Guid Id
        {
            get { return _guidId;}
        }

        public string Name
        {
            get { return _strName; }
        }

        public FileNamePart AppliesTo
        {
            get { return _apApplies; }
        }

        public int Index
        {
            get { return _intIndex; }
        }

        /// <summary>
        /// Defaults for processors that do no matching: no match support, no match, and no
        /// expression.
        /// </summary>
        public virtual bool SupportsMatch()
        {
            return false;
        }

        public virtual bool IsMatch(IProcessorContext processorContext, string strSource)
        {
            return false;
        }

        public virtual Regex GetMatchExpression()
        {
            return null;
        }

        internal string ApplyRule(ProcessorContext processorContext, string strFileName)
        {
            // Combined, or an entry that is not a file, passes the whole name through in one call.
            if (_apApplies == FileNamePart.Combined || processorContext.File.Physical.IsFile() == false)
                return ProcessValue(processorContext, strFileName);

            // Apply to each part
            _sbBuffer.Length = 0;
            string strName, strExt;

            // Extract file name parts
            BreakFileName(strFileName, out strName, out strExt);

            // matching the name
            switch (_apApplies)
            {
                // Each runs ProcessValue twice, first on the name and then on the extension;
                // Extension copies the name unchanged.
                case FileNamePart.FileName:
                case FileNamePart.Each:
                    _sbBuffer.Append(ProcessValue(processorContext, strName));
                    break;
                case FileNamePart.Extension:
                    _sbBuffer.Append(strName);
                    break;
            }

            switch (_apApplies)
            {
                case FileNamePart.Each:
                case FileNamePart.Extension:
                    strExt = ProcessValue(processorContext, strExt);
                    break;
            }

            // add ext back if it exists
            if (!string.IsNullOrEmpty(strExt))
            {
                // An empty extension leaves no trailing dot, whether it was never present or the
                // processor emptied it.
                _sbBuffer.Append('.');
                _sbBuffer.Append(strExt);
            }

            return _sbBuffer.ToString();
        }

        /// <summary>
        /// Splits at the last dot. "report.final.pdf" gives "report.final" and "pdf", and "readme"
        /// gives "readme" with no extension. "notes." gives "notes" and an empty extension, so
        /// ApplyRule rebuilds it without the dot.
        /// </summary>
        private void BreakFileName(string strFileName, out string strName, out string strExt)
        {
            // extract the extension
            int lIndex = strFileName.LastIndexOf('.');

            if (lIndex != -1)
            {
                strName = strFileName.Substring(0, lIndex);
                strExt = strFileName.Substring(lIndex + 1, strFileName.Length - lIndex - 1);
            }
            else
            {
                strName = strFileName;
                strExt = string.Empty;
            }
        }

        public abstract string ProcessValue(IProcessorContext processorContext, string strSource);
    }
}
