/*
 * Keeps or cuts out a section of a string. The mode, offset and length come from the rule when the
 * processor is built. The section modes clamp offset and length to the string's bounds, and null
 * or empty input is returned as it is.
 */
using System;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
  public class Processor_TextRemove : ProcessorBase
  {
    private readonly TextAnchorRemove _taApplyTo;
    private readonly int _nOffset;
    private readonly int _nLength;

    public Processor_TextRemove(Rule_TextRemove rbBuild) : base(rbBuild)
    {
      _taApplyTo = rbBuild.ApplyTo;
      _nOffset = rbBuild.Offset;
      _nLength = rbBuild.Length;
    }

    public override string ProcessValue(IProcessorContext processorContext, string strSource)
    {
      if (string.IsNullOrEmpty(strSource))
        return strSource;

      // An unrecognised mode leaves this empty result.
      string sResultVal = string.Empty;

      switch (_taApplyTo)
      {
        case TextAnchorRemove.KeepTruncate:
        {
          // Keeps the first _nLength characters: "abcdef" with length 3 gives "abc".
          int nLength = Math.Min(strSource.Length, _nLength);

          sResultVal = strSource.Substring(0, nLength);
          break;
        }
        case TextAnchorRemove.KeepSectionFront:
        {
          int nStart = Math.Min(_nOffset, strSource.Length);

          nStart = Math.Max(nStart, 0);

          int nLength = Math.Min(_nLength, strSource.Length - nStart);

          nLength = Math.Max(nLength, 0);

          sResultVal = strSource.Substring(nStart, nLength);
          break;
        }
        case TextAnchorRemove.KeepSectionEnd:
        {
          // The offset counts back from the end: "abcdef" with offset 1 and length 2 starts at
          // 6-1-2=3 and keeps "de". When offset plus length is longer than the string, the start
          // clamps to 0.
          int nStart = Math.Min(strSource.Length - _nOffset - _nLength, strSource.Length);

          nStart = Math.Max(nStart, 0);

          int nLength = Math.Min(_nLength, strSource.Length - nStart);

          nLength = Math.Max(nLength, 0);

          sResultVal = strSource.Substring(nStart, nLength);
          break;
        }
        case TextAnchorRemove.RemoveFromFront:
        {
          // "abcdef" with offset 1 and length 2 removes "bc" and gives "adef".
          int nStart = Math.Min(_nOffset, strSource.Length);
          int nLength;

          nStart = Math.Max(nStart, 0);
          nLength = Math.Min(_nLength, strSource.Length - nStart);
          nLength = Math.Max(nLength, 0);

          sResultVal = strSource.Remove(nStart, nLength);
          break;
        }
        case TextAnchorRemove.RemoveFromEnd:
        {
          int nStart = Math.Min(_nOffset, strSource.Length);
          int nLength;

          nStart = Math.Max(nStart, 0);
          nLength = Math.Min(_nLength, strSource.Length - nStart);
          nLength = Math.Max(nLength, 0);

          // Here the offset is also counted from the end: "abcdef" with offset 1 and length 2
          // removes from 6-1-2=3 and gives "abcf".
          sResultVal = strSource.Remove(strSource.Length - nStart - nLength, nLength);
          break;
        }
      }

      return sResultVal;
    }
  }
}
