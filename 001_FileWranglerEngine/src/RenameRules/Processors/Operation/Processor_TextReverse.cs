/*
 * Reverses the characters of the whole string, or of a section counted from its front or its end,
 * using the offset and length from the rule.
 */
using System;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
  public class Processor_TextReverse : ProcessorBase
  {
    private readonly ReverseAction _reverseAction;
    private readonly int _nOffset;
    private readonly int _nLength;

    public Processor_TextReverse(Rule_TextReverse rbBuild) : base(rbBuild)
    {
      _reverseAction = rbBuild.Action;
      _nOffset = rbBuild.Offset;
      _nLength = rbBuild.Length;
    }

    public override string ProcessValue(IProcessorContext processorContext, string strSource)
    {
      if (string.IsNullOrEmpty(strSource))
        return strSource;

      string sResultVal = string.Empty;
      int iStart = 0;
      int iLength = strSource.Length;

      switch (_reverseAction)
      {
        case ReverseAction.All:
          break;

        case ReverseAction.Front:
        {
          iStart = _nOffset;
          iLength = _nLength;
          break;
        }
        case ReverseAction.End:
        {
          // The offset counts back from the end: "abcdef" with offset 1 and length 3 starts at 2
          // and reverses "cde", giving "abedcf".
          iStart = strSource.Length - _nOffset - _nLength;
          iLength = _nLength;
          break;
        }
      }

      // The start is clamped into the string and the length to what remains after it, so a large
      // offset or length only shrinks the section.
      iStart = Math.Min(iStart, strSource.Length);
      iStart = Math.Max(iStart, 0);

      iLength = Math.Min(iLength, strSource.Length - iStart);
      iLength = Math.Max(iLength, 0);

      // A section of one character or none would not change, so the source is returned as it is.
      if (iLength > 1)
      {
        char[] castChars = strSource.ToCharArray();

        Array.Reverse(castChars, iStart, iLength);

        sResultVal = new string(castChars);
      }
      else
      {
        sResultVal = strSource;
      }

      return sResultVal;
    }
  }
}
