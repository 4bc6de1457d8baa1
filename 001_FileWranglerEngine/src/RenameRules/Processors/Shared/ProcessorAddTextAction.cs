/*
 * Runtime copy of a rule's text placement. Processor_DateTimeAdd asks IsAtStart and IsAtEnd to
 * decide on padding, then calls Process to splice the text in; all three read the same action and
 * offset.
 */
using System;
using WelmeLio.Core.Text.Extensions;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Processors.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;

namespace FileWrangler.Engine.RenameRules.Processors.Shared
{
    public class ProcessorAddTextAction
    {
        private readonly AddTextAction.Action _actTextAction;
        private readonly int _nOffset;

        /// <summary>
        /// Leaves the defaults: AddFront with offset 0.
        /// </summary>
        public ProcessorAddTextAction()
        {

        }

        public ProcessorAddTextAction(AddTextAction ataClone)
        {
            _actTextAction = ataClone.TextAction;
            _nOffset = ataClone.Offset;
        }

        public AddTextAction.Action TextAction
        {
            get { return _actTextAction; }
        }

        public int Offset
        {
            get { return _nOffset; }
        }

        public bool IsAtStart(string strSource,  int nInsLength)
        {
            // Replace keeps int.MinValue, so it always counts as at the start.
            int nCalcInsertStart = int.MinValue;
            switch (_actTextAction)
            {
                case AddTextAction.Action.AddFront:
                    nCalcInsertStart = _nOffset;
                    break;
                case AddTextAction.Action.AddEnd:
                    // AddEnd counts the offset back from the end, so offset 5 on a 5-letter source
                    // lands at 0 and counts as the start.
                    nCalcInsertStart = strSource.Length - _nOffset;
                    break;
            }

            return nCalcInsertStart <= 0;
        }

        public bool IsAtEnd(string strSource, int nInsLength)
        {
            // Replace keeps int.MaxValue and always counts as at the end.
            int nCalcInsertEnd = int.MaxValue;
            switch (_actTextAction)
            {
                case AddTextAction.Action.AddFront:
                    nCalcInsertEnd = _nOffset + nInsLength;
                    break;
                case AddTextAction.Action.AddEnd:
                    nCalcInsertEnd = strSource.Length + nInsLength - _nOffset;
                    break;
            }

            // Example: AddEnd, offset 0, source length 5, insert length 3 gives 8 >= 8, which is
            // at the end; offset 2 gives 6, which is not.
            return nCalcInsertEnd >= strSource.Length + nInsLength;
        }

        public string Process(string strSource, string strInsert)
        {
            string strReturn = string.Empty;

            // The offset is clamped to 0..length, so offset 9 on "photo" with AddFront appends
            // after the last letter.
            int lOffset = _nOffset;
            lOffset = Math.Min(lOffset, strSource.Length);
            lOffset = Math.Max(lOffset, 0);

            switch (_actTextAction)
            {
                case AddTextAction.Action.AddFront:
                    strReturn = strSource.Substring(0, lOffset) + strInsert + strSource.Substring(lOffset, strSource.Length - lOffset);
                    break;
                case AddTextAction.Action.AddEnd:
                    // AddEnd, offset 2, source "photo", insert "X" yields "phoXto".
                    strReturn = strSource.Substring(0, strSource.Length - lOffset) + strInsert + strSource.Substring(strSource.Length - lOffset, lOffset);
                    break;
                case AddTextAction.Action.Replace:
                    strReturn = strInsert;
                    break;
            }

            return strReturn;
        }
    }
}
